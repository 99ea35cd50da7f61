using strange.extensions.signal.impl;

namespace Alsanor.Strange.Mediators
{
    /// <summary>
    /// Gives a view its registered mediators in the context that dispatches it (MediateView).
    /// </summary>
    public class MediateViewSignal : Signal<IMediatableView> { }
}
