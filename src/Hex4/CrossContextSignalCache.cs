/*
 * Holds a growable list of signals; only the list's contents can change.
 */
using Entitas;
using strange.extensions.signal.impl;
using System.Collections.Generic;

namespace Alsanor.Hex4
{
	public class CrossContextSignalCache : ICrossContextSignalCache
	{
		public IList<BaseSignal> signals { get; private set; }

		public CrossContextSignalCache()
		{
			signals = new List<BaseSignal>();
		}
	}
}
