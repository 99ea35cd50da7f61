/*
 * Purchase-success dialog that receives its three texts and raises onContinue.
 */
using System;
using UnityEngine;

namespace Alsanor.Hex4
{
	public interface ILivesAddedView : IWireableView, Strange.Mediators.IMediatableView
	{
		event Action onContinue;
		string titleText  { set; }
		string purchaseSuccessfulText  { set; }
		string buttonContinueText  { set; }

	}
}
