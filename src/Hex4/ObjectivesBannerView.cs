/*
 * Displays the objectives banner and forwards its UI callbacks as events. The mediator assigns
 * progress before calling Refresh, which builds the objective icons from it; Remove raises
 * onHidden without calling the base Remove.
 */
using System;
using System.Collections.Generic;
using Alsanor.Strange.Mediators;
using UnityEngine;

namespace Alsanor.Hex4
{
	public class ObjectivesBannerView : WireableView, IObjectivesBannerView
	{
		public event Action onContinue;
		public event Action onHidden;
		public event Action onClick; 
        public ObjectiveCollectionView objectiveIconsRoot;
        public UISprite bonusIcon;
        public UISprite bonusBG;
        public UISprite bonusRare;
        public UILabel bonusLabel;
        public string objectivesDescriptionText{private get; set;}
		public IList<ObjectiveProgress> progress{private get; set;}

        public override void Refresh()
		{
			objectiveIconsRoot.InitIcons(progress, false);
		}
		
		public void OnContinue()
		{
			onContinue();
		}
		
		public void HandleClick()
		{
			onClick();
		}
		
		public override void Remove()
		{
			onHidden();
		}

        /// <summary>
        /// Rare 0 hides the label's parent panel and leaves the sprites untouched. Otherwise rare
        /// 3, for example, gives the sprites "rare_3" and "rare_3B", and the icon's parent moves to
        /// x = label width / 2 + 15 in integer math, so a width of 121 gives 75.
        /// </summary>
        public void SetBonusItem(string iconName, string itemName, int rare)
        {
            if (rare == 0)
            {
                bonusLabel.transform.parent.gameObject.SetActive(false);
                return;
            }
            bonusLabel.transform.parent.gameObject.SetActive(true);
            bonusIcon.spriteName = iconName;
            bonusLabel.text = itemName;
            bonusRare.spriteName = "rare_" + rare.ToString();
            bonusBG.spriteName = "rare_"+rare.ToString()+"B";
            bonusIcon.transform.parent.localPosition = new Vector3(bonusLabel.width / 2 + 15, 0, 0);
        }
	}
}
