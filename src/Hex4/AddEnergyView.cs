/*
 * Builds the energy screen's list. UpdateEnergyPackages destroys the grid's children, creates up
 * to three package rows from the prefab and fills each one through AddEnergyListItemView. It then
 * adds one extra row from a second prefab and repositions the grid. It rebuilds only on the first
 * call or when the discount flag changes. Row buy clicks, close and ask-friends go through LockUI
 * and DelayInvoke before raising the view events.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Hex4
{
	public class AddEnergyView : WireableView, IAddEnergyView
    {
        public GameObject energyPackagePrefab;
        public GameObject energyPackagePrefabFD;
        public UIGrid grid;

        #region Params
        private string _titleText = string.Empty;
        private bool isInited;
        private bool lastIsDiscount;

        #endregion

        private List<AddEnergyListItemView> energyPackageViews = new List<AddEnergyListItemView>();
        public event Action onClose;
        public event Action<int> onBuyEnergy;
        public event Action onAskFriends;

        public string titleText
        {
            set { _titleText = value; }
        }

        private void Awake()
        {
            energyPackagePrefab.SetActive(false);

            for (int i = 0; i < energyPackageViews.Count; i++)
            {
                energyPackageViews[i].gameObject.SetActive(true);
            }
        }

        private void Start()
        {
            this.grid.Reposition();
        }

        public void UpdateEnergyPackages(IList<EnergyPackage> packages, IList<EnergyPackage> discountPackages, int facebookRequestEnergyAmout, int energyAutoRefillAmount, ILocalizationService localization, bool isDiscount)
        {
            // Returns early when the flag is unchanged, so changes to package data alone are not
            // redrawn.
            if (isInited && lastIsDiscount == isDiscount)
            {
				return;
			}

            lastIsDiscount = isDiscount;

			// Clears old rows, including the extra row added last time, before rebuilding.
			NGUITools.DestroyChildren(grid.transform);

            isInited = true;
            Vector3 offset = Vector3.zero;
			Vector3 spacing = new Vector3(0, -292);
            energyPackageViews.Clear();
            
            // Capped at three rows, so five packages still give three. discountPackages must have
            // at least this many entries.
            int count = packages.Count <= 3 ? packages.Count : 3;
            // Starts from the list count, which is always 0 here after Clear, so every row is
            // created fresh.
            for (int i = energyPackageViews.Count; i < count; i++)
            {
                AddEnergyListItemView energyPackageView = NGUITools.AddChild(grid.gameObject, energyPackagePrefab).GetComponent<AddEnergyListItemView>();
                
                energyPackageView.gameObject.SetActive(true);
                // Stacks rows downward 292 units apart, for example y = -584 for the third row.
                energyPackageView.transform.localPosition = offset + spacing * i;
                energyPackageView.onBuyEnergy += OnBuyEnergy;
                energyPackageView.name = i + "";
                energyPackageViews.Add(energyPackageView);
            }

            //udpate all packages
            //NOTE: we want to update 3 packges only

            for (int i = 0; i < count; i++) 
            {
                AddEnergyListItemView energyPackageView = energyPackageViews[i];
                energyPackageView.UpdateEnergyPackage(i, packages[i], discountPackages[i], localization, isDiscount);
            }

            // Names the extra row after the package count, and the name is set on the prefab
            // before AddChild.
            this.energyPackagePrefabFD.name = count + "";
            NGUITools.AddChild(grid.gameObject, energyPackagePrefabFD);
            
            grid.Reposition();

        }

        public void OnClose(){

            if(!LockUI(0.4f))
            {
                return;
            }

			StartCoroutine(DelayInvoke(this.onClose));
		}

		public void OnAskFriends(){
			
            if (!LockUI(0.4f))
            {
                return;
            }

            StartCoroutine(DelayInvoke(this.onAskFriends));
		}

		/// <summary>
		/// The row index is captured in the lambda so the delayed event reports the row that was
		/// tapped.
		/// </summary>
		public void OnBuyEnergy(int index){

            if (!LockUI(0.4f))
            {
                return;
            }

            StartCoroutine (DelayInvoke(() => onBuyEnergy (index)));
		}
    }
}
