/*
 * Declares a signal that carries a single float to its listeners.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Hex4
{
	public class FrameUpdateSignal : Signal<float> {}
}
