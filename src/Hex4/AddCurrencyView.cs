/*
 * Builds and lays out the currency shop's rows. AddPackage clones one row from the prefab under
 * the grid, fills its price, amount, bonus and sale labels, and subscribes to its selection event.
 * CleanUp unsubscribes and destroys every row. Refresh shows the rows, sets the background height
 * for five or six rows and repositions the grid. Row clicks, close and retry pass through LockUI
 * and DelayInvoke before reaching the mediator, so a tap made while the UI is locked is dropped.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Hex4
{
    public class AddCurrencyView : WireableView, IAddCurrencyView
    {
        public int itemsXOffset = 0;
		public int spacing = 260;
        public int itemsYOffset = -100;
		public GameObject listItemPrefab;
        public UIGrid grid;
        public GameObject retryBtn;
        public GameObject[] jp_law;
        public UISprite bgSprite;

        /// <summary>
        /// Holds every row created since the last CleanUp, in the order added; its count drives the
        /// background height in Refresh.
        /// </summary>
        private List<AddCurrencyListItemView> _displayedItems = new List<AddCurrencyListItemView>();

        private string _addMore;
        private string _addNoMore;

        public event Action onClose;
        public event Action<int> onBuyClick;
        public event Action onRetry;

        public string titleText { private get; set; }
        public string captionText { private get; set; }
        public string retryText { private get; set; }
        public ILocalizationService localizationService { get; set; }

        public string addMore
        {
            set { _addMore = value; }
        }

        public string addNoMore
        {
            set { _addNoMore= value; }
        }

        /// <summary>
        /// Unsubscribes each row before destroying it. DestroyChildren then clears anything else
        /// left under the grid, so the grid is empty before new rows are added.
        /// </summary>
        public void CleanUp(){
            for(int i = 0, c = _displayedItems.Count; i < c; i++) {
                AddCurrencyListItemView item = _displayedItems[i];
                item.onItemSelected -= this.OnItemSelected;
                UnityEngine.Object.DestroyImmediate(item.gameObject);
            }

            NGUITools.DestroyChildren (grid.transform);
            _displayedItems.Clear();
        }

        public override void Refresh(){
            // Keeps the template prefab inactive so it never shows as a row itself.
            listItemPrefab.SetActive (false);

            base.Refresh();

            // Only five or six rows change the background height; any other count leaves the
            // height as it was.
            if (_displayedItems.Count == 6)
            {
                bgSprite.height = 1046;
            }
            else if (_displayedItems.Count == 5)
            {
                bgSprite.height = 897;
            }

            for (int i = 0; i < _displayedItems.Count; i++)
            {
                AddCurrencyListItemView item = _displayedItems[i];
                item.gameObject.SetActive(true);
            }

            // Rows were just activated, so the grid is repositioned to account for them.
            LayoutPackages();
        }

        public void LayoutPackages(){
            grid.Reposition();
        }

        public void ShowRetryButton(bool visible) {
            NGUITools.SetActive(retryBtn, visible);
        }

        /// <summary>
        /// Sets the sale badge and extra labels for one row. A row with no discount package that is
        /// not first-only gets no sale mark. A first-only package shows its discountRate as a
        /// percentage, so 0.3 gives "30%OFF". Any other row shows its bonus as the gain difference
        /// over the base amount.
        /// </summary>
        private void ShowDiscountLabel(AddCurrencyListItemView item, bool _isJp, CurrencyPackage originPackage, CurrencyPackage discountPackage)
        {
            if (discountPackage == null && !originPackage.onlyFirst)
            {
                item.saleNode.SetActive(false);
                item.amountLabelSub.text = string.Format("[7E634C]{0}[-]", localizationService.GetText("shop_number"));
                return;
            }

            int discount = 0;

            if (originPackage.onlyFirst)
            {
                discount = (int)(originPackage.discountRate * 100);
                item.discountLabel.text = discount + "%OFF";
                item.amountLabelSub.text = string.Format("[7E634C]{0}[-]", localizationService.GetText("shop_number"));
            }
            else
            {
                int delta = discountPackage.amountGained - originPackage.amountGained;
                // Integer division truncates: a base of 300 and a discount of 350 give a delta of
                // 50 and 5000/300 = 16, not 16.67.
                discount = delta * 100 / originPackage.amountGained;

                item.discountLabel.text = localizationService.GetText("addcurrency_sale_extra_tip", discount + "%");

                if (delta > 0)
                {
                    // The added amount is shown only when the discount package gives more than the
                    // origin.
                    item.amountLabelSub.text = string.Format("[FF5A5A]+{0}[-][7E634C]{1}[-]", delta, localizationService.GetText("shop_number"));
                }

                int moreDelta = discountPackage.subGained - originPackage.subGained;

                if (moreDelta > 0)
                {
                    // Overwrites the bonus text that AddPackage set just before this call,
                    // whenever the discount adds extra sub gain.
                    item.bonusLabel.text = localizationService.GetText("addcurrency_sale_extra_detail", originPackage.subGained, moreDelta);
                }
            }

            item.discountLabel.gameObject.SetActive(discount > 0);

            bool showSail = false;

            // The sale mark also appears when the amounts or bonuses differ even though the
            // truncated percent came out as 0.
            if (discount > 0 || originPackage.amountGained != discountPackage.amountGained || originPackage.subGained != discountPackage.subGained)
            {
                showSail = true;
            }

            item.saleNode.SetActive(showSail);
        }

        /// <summary>
        /// Price and icon come from the discount package when one is given, but the main amount
        /// always comes from the origin package.
        /// </summary>
        public void AddPackage(int index, bool _isJp, string subgainedText, CurrencyPackage originPackage, CurrencyPackage discountPackage)
        {
            CurrencyPackage package;

            if (discountPackage != null)
            {
                package = discountPackage;
            }
            else
            {
                package = originPackage;
            }
                
            String itemPrice = package.realPricePrefix + package.realPriceAmount;
            String iconResource = package.iconId;
            int amount = originPackage.amountGained;

            GameObject obj = NGUITools.AddChild(grid.gameObject, listItemPrefab);
            obj.SetActive(true);

            AddCurrencyListItemView listItemView = obj.GetComponent<AddCurrencyListItemView>();
            listItemView.priceLabel.text = itemPrice;
            listItemView.amountLabel.text = amount.ToString();
            
            // Places the sub amount label 8 units past the right edge of the amount label, so it
            // follows the width of the number.
            listItemView.amountLabelSub.transform.localPosition = new Vector3(listItemView.amountLabel.transform.localPosition.x + listItemView.amountLabel.width  + 8, listItemView.amountLabelSub.transform.localPosition.y, listItemView.amountLabelSub.transform.localPosition.z);
            listItemView.index = index;
            obj.name = index + "";
            
            listItemView.onItemSelected += this.OnItemSelected;

            // A zero bonus clears the label; otherwise subgainedText is used as a format string
            // with the bonus as argument 0.
            if (package.subGained == 0)
            {
                listItemView.bonusLabel.text = "";
            }
            else
            {
                listItemView.bonusLabel.text = string.Format(subgainedText, package.subGained);
            }

            this.ShowDiscountLabel(listItemView, _isJp, originPackage, discountPackage);

            listItemView.DisplaySprite(iconResource, package.onlyFirst);

            _displayedItems.Add (listItemView);
        }

        /// <summary>
        /// LockUI returning false drops the tap. Each action passes its own lock length: 1.5 here,
        /// 0.4 for close and 2 for retry.
        /// </summary>
        private void OnItemSelected(int selectedIndex){
            if (onBuyClick != null)
            {
                if (!LockUI(1.5f))
                {
                    return;
                }
                StartCoroutine(DelayInvoke(() => onBuyClick.Invoke(selectedIndex)));
            }
        }

        /// <summary>
        /// Raises onClose only when someone is subscribed and the UI lock can be taken.
        /// </summary>
        public void CloseClicked()
        {
            if (onClose != null)
            {
                if (!LockUI(0.4f))
                {
                    return;
                }
                StartCoroutine(DelayInvoke(onClose));
            }
        }

        /// <summary>
        /// Raises onRetry with the longest lock of the three actions.
        /// </summary>
        public void OnRetry()
        {
            if (onRetry != null)
            {
                if (!LockUI(2f))
                {
                    return;
                }
                StartCoroutine(DelayInvoke(onRetry));
            }
        }
    }
}
