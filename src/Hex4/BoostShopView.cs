/*
 * Builds a vertical list of boost offers and passes their button events up to its own listeners.
 * InitBoostPackages clears the old entries and creates one prefab copy per BoostVO under
 * boostsContainer. It copies the offer's fields onto that copy and subscribes to its events, then
 * Arrange stacks the entries. _packageViews keeps the live entries, so later lookups and updates
 * by BoostType go through it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Runtime.CompilerServices;

namespace Alsanor.Hex4
{
	public class BoostShopView : WireableView, IBoostShopView
	{
		private List<BoostPackageView> _packageViews = new List<BoostPackageView>();

		public GameObject boostPackagePrefab;

		public GameObject boostsContainer;

		public UILabel titleLabel;

		public int contentOffset;

		[method:MethodImpl(MethodImplOptions.Synchronized)]
		public event Action<BoostType> onPurchase;

		[method:MethodImpl(MethodImplOptions.Synchronized)]
		public event Action<BoostType> onAskForHelp;

		[method:MethodImpl(MethodImplOptions.Synchronized)]
		public event Action onClose;

		public string title
		{
			set
			{
				titleLabel.text = value;
			}
		}

		public void OnClose()
		{
			onClose();
		}

		public void InitBoostPackages(IList<BoostVO> boosts, string askForHelpText)
		{
			// Cleanup runs first, so calling this again replaces the entries instead of adding to
			// them.
			Cleanup();
			foreach (BoostVO boost in boosts)
			{
				BoostPackageView component = UnityEngine.Object.Instantiate(boostPackagePrefab).GetComponent<BoostPackageView>();
				component.parent = this;
				component.transform.parent = boostsContainer.transform;
				component.transform.localScale = new Vector3(1f, 1f, 1f);
				component.transform.localRotation = Quaternion.identity;
				component.boostType = boost.type;
				component.titel = boost.name;
				component.description = boost.description;
				component.info = boost.info;
				component.buyButton = boost.buyButtonText;
				component.price = boost.price.ToString();
				component.infoIconIndex = boost.iconIndex;
				// Entry events go to the private handlers, which raise this view's own events with
				// the same BoostType.
				component.onPurchase += OnPurchase;
				component.onAskForHelp += OnAskForHelp;
				_packageViews.Add(component);
			}
			Arrange();
		}

		private void Cleanup()
		{
			foreach (Transform item in boostsContainer.transform)
			{
				UnityEngine.Object.Destroy(item.gameObject);
			}
			// The list is emptied at once, even though Unity's Destroy only completes later in the
			// frame, so a destroyed entry is never positioned or looked up again.
			_packageViews.Clear();
		}

		public void Arrange()
		{
			// The first entry sits at half the panel height minus contentOffset, and each later
			// entry moves down by the height of the one before it. For example, a 600-high panel
			// with offset 50 puts the first entry at y 250 and, after a 120-high entry, the next
			// at 130.
			Vector3 vector = new Vector3(0f, boostsContainer.GetComponent<UIPanel>().height / 2f - contentOffset);
			for (int i = 0; i < _packageViews.Count; i++)
			{
				BoostPackageView boostPackageView = _packageViews[i];
				boostPackageView.transform.localPosition = vector;
				vector -= new Vector3(0f, boostPackageView.height);
			}
		}

		public void UpatePackageView(BoostType type, string amountText, string infoText)
		{
			BoostPackageView packageView = GetPackageView(type);
			if (packageView != null)
			{
				packageView.amount = amountText;
				packageView.info = infoText;
			}
		}

		/// <summary>
		/// Returns the first entry whose type matches, or null if none does; UpatePackageView then
		/// skips the update.
		/// </summary>
		public BoostPackageView GetPackageView(BoostType type)
		{
			for (int i = 0; i < _packageViews.Count; i++)
			{
				BoostPackageView boostPackageView = _packageViews[i];
				if (boostPackageView.boostType == type)
				{
					return boostPackageView;
				}
			}
			return null;
		}

		private void OnPurchase(BoostType type)
		{
			onPurchase(type);
		}

		private void OnAskForHelp(BoostType type)
		{
			onAskForHelp(type);
		}
	}
}
