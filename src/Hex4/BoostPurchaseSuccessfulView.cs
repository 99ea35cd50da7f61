/*
 * Shows the result of a boost purchase. Each text setter writes its label directly. infoIconIndex
 * activates the icon at that index and hides the others. The Continue button raises onContinue
 * with no null check, so a listener must be attached first.
 */
using System;
using UnityEngine;
using GAF.Core;

namespace Alsanor.Hex4 {
	public class BoostPurchaseSuccessfulView : WireableView, IBoostPurchaseSuccessfulView {

		#region unity references
		[SerializeField] 
		private UILabel titleLabel;
		[SerializeField]
		private UILabel infoLabel;
		[SerializeField]
		private UILabel buttonTextLabel;
		[SerializeField]
		private UILabel amountLabel;
		[SerializeField]
		private GameObject[] infoIcons;

		#endregion
		
		#region listener all events
		event Action _onContinue;

		public event Action onContinue {
			add { _onContinue += value; }
			remove { _onContinue -= value; }
		}
		#endregion
		#region listener event
		public string title {set{
			titleLabel.text = value;
		}}

		public string info {set{
			infoLabel.text = value;
		}}

		public string buttonText {set{
			buttonTextLabel.text = value;
		}}

		public string amountText {set{
			amountLabel.text = value;
		}}
				
		/// <summary>
		/// Only infoIcons[value] stays active; an index outside the array hides every icon.
		/// </summary>
		public int infoIconIndex {
			set {
				for (int i = 0; i < infoIcons.Length; ++i) {
					NGUITools.SetActive(infoIcons[i], i == value);
				}
			}
		}
		#endregion
		
		
		public void OnContinue() {
			_onContinue();
		}
	}
}
