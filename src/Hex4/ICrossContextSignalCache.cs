/*
 * Holds a get-only list of BaseSignal instances from the Strange signal extension.
 */
using System.Collections.Generic;
using strange.extensions.signal.impl;

namespace Alsanor.Hex4
{
	public interface ICrossContextSignalCache
	{
		IList<BaseSignal> signals { get; }
	}
}
