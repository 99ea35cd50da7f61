/*
 * Registers phases by PhaseType, enters one by type, exposes the current type and phase, and
 * updates it.
 */
namespace Alsanor.Hex4
{
	public interface IGamePhases
	{
		PhaseType currentType { get; }
		IPhase currentPhase { get; }

		void Add(PhaseType type, IPhase phase);
		void Enter(PhaseType type);
		void Update();
	}
}
