/*
 * Declares the headless context view. It exposes an IHeadlessHex4Context, whose ICommandBinder is
 * public, plus an explicit Awake.
 */
using strange.extensions.command.api;

namespace Alsanor.Hex4
{
	public interface IHeadlessContextView : IContextView
	{
		IHeadlessHex4Context context { get; }
		void Awake();
	}

	public interface IHeadlessHex4Context : IHex4Context
	{
		ICommandBinder commandBinder { get; }
	}
}
