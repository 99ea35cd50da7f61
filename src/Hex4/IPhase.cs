/*
 * Declares a phase that chains systems through Add, which returns an IPhase, and offers Enter,
 * Start, Update, Stop and Finish calls together with an isRunning flag.
 */
namespace Alsanor.Hex4
{
	public interface IPhase
	{
		bool isRunning { get; }

		void Enter (PhaseType type);


		void Start ();

		IPhase Add (IHex4System system);

		void Update ();

		void Stop ();

		void Finish ();
	}
}
