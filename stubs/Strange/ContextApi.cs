// Stand-in for StrangeIoC (strange.extensions.context.api): the context interfaces the game's IHex4Context extends.
using strange.extensions.injector.api;

namespace strange.extensions.context.api
{
	public interface IContext
	{
		/// <summary>The view object the context was created with.</summary>
		object GetContextView();
	}

	/// <summary>
	/// A context whose injection binder also answers from the CrossContext bindings of the other
	/// contexts of the same root.
	/// </summary>
	public interface ICrossContextCapable
	{
		IInjectionBinder injectionBinder { get; }
	}
}
