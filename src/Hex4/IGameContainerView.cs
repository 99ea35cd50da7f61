using Alsanor.Strange.Mediators;

namespace Alsanor.Hex4
{
	/// <summary>
	/// The view of the "Game" screen that holds a game context; GameContainerMediator removes it
	/// when the UI flow leaves that screen.
	/// </summary>
	public interface IGameContainerView : IMediatableView
	{
	}
}
