/*
 * Declares the boost shop view, which raises purchase and help events per BoostType and an onClose
 * event. InitBoostPackages fills it with packages, and UpatePackageView updates a single package
 * by type.
 */
using System;
using System.Collections.Generic;

namespace Alsanor.Hex4
{
	public interface IBoostShopView : IWireableView
	{
		event Action<BoostType> onPurchase;
		event Action<BoostType> onAskForHelp;
		event Action onClose;

		string title { set; }

		void InitBoostPackages(IList<BoostVO> boosts, string askForHelpText);
		void UpatePackageView(BoostType type, string amountText, string infoText);
	}
}
