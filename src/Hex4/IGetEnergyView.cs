/*
 * Declares the energy popup. It is initialised with EnergyPackages, shows a title and the next
 * energy time, and raises cancel, ask and int-carrying buy events.
 */
using System;
using System.Collections.Generic;

namespace Alsanor.Hex4
{
	public interface IGetEnergyView : IWireableView
	{
		event Action onCancel;
		event Action onAskFor;
		event Action<int> onBuyEnergy;

		string titleText { get; set;}
		string nextEnergyTimeText { set; }

		void Init(IList<EnergyPackage> list);
	}
}
