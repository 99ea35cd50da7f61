/*
 * Fills one energy package row. UpdateEnergyPackage uses the discount or origin package depending
 * on the isDiscount flag, writes the amount, price and bonus labels, and compares the two packages
 * to show either a price-off mark or an extra-amount mark. The row keeps its index so
 * OnBuyButtonClicked can report through onBuyEnergy which row was pressed.
 */
using System;
using UnityEngine;

namespace Alsanor.Hex4
{
    public class AddEnergyListItemView : MonoBehaviour
    {
        public Action<int> onBuyEnergy;

        public UILabel amountLabel;
        public UILabel subGainedLabel;
        public UILabel priceLabel;
        public GameObject amountLabelSub;
        public UISprite amountSprite;

        public GameObject discountNode;
        public GameObject saleMark;
        public GameObject discountMark;
        public UILabel originPrice;
        public UILabel originAmount;
        public UILabel discountLabel;
        public UILabel saleLabel;

        /// <summary>
        /// Set from UpdateEnergyPackage and read only when the buy button reports the row.
        /// </summary>
        public int index { private get; set; }
       

        public void DisplaySprite(string iconsSprite)
        {
            if (amountSprite != null)
            {
                amountSprite.spriteName = iconsSprite;
            }
        }
            
        public void OnBuyButtonClicked()
        {
            if (onBuyEnergy != null)
            {
                onBuyEnergy(index);
            }
        }

        private bool ShowDiscount()
        {
            return false;
        }

        /// <summary>
        /// discountPackage is read in every comparison, so it must be non-null even when isDiscount
        /// is false.
        /// </summary>
        public void UpdateEnergyPackage(int index, EnergyPackage originPackage, EnergyPackage discountPackage, ILocalizationService localization, bool isDiscount)
        {
            EnergyPackage package;

            if(isDiscount)
            {
                package = discountPackage;
            }
            else
            {
                package = originPackage;
            }

            this.index = index;
            this.amountLabel.text = package.amountGained.ToString();
            this.priceLabel.text = package.price.ToString();

            bool showDiscount = false;
            this.saleMark.SetActive(false);
            this.discountMark.SetActive(false);
            this.discountNode.SetActive(false);

            // A price difference takes precedence, and the amount comparison is then skipped. For
            // example, an origin price of 100 and a discount price of 80 give 20*100/100 =
            // "20%OFF".
            if (originPackage.price != discountPackage.price && isDiscount != false)
            {
                this.originPrice.text = localization.GetText("addcoin_sale_extra_tip_diamond", originPackage.price);
                this.discountLabel.text = (((originPackage.price - discountPackage.price) * 100 / originPackage.price) + "%OFF");

                this.discountMark.SetActive(true);
                this.discountNode.SetActive(true);
            }
            else if (originPackage.amountGained != discountPackage.amountGained)
            {
                // Reached only when the prices match; the extra-amount percent truncates, so
                // amounts of 10 and 15 give 50%.
                if (isDiscount)
                {
                    this.originAmount.text = localization.GetText("addcoin_sale_extra_detail", originPackage.amountGained);
                    this.saleLabel.text = localization.GetText("addcurrency_sale_extra_tip", ((discountPackage.amountGained - originPackage.amountGained) * 100 / originPackage.amountGained) + "%");

                    this.saleMark.SetActive(true);
                    this.discountNode.SetActive(true);
                }
            }

            if (package.subGained > 0)
            {
                subGainedLabel.text = "[7E634C]" + localization.GetText("ui_anything_more", " " + package.subGained) + "[-]";
            }
            else
            {
                subGainedLabel.text = "[7E634C]" + localization.GetText("ui_addcoin_no_more") + "[-]";                
            }

            // Keeps the sub amount label 10 units past the right edge of the amount label, so it
            // follows the width of the number.
            amountLabelSub.transform.localPosition = this.amountLabel.transform.localPosition + new Vector3(this.amountLabel.width + 10, 0);

            DisplaySprite(package.iconId);

            // Resets the node so that its state from the branches above does not carry over; it is
            // enabled again only when the discount flag is on and price, amount or bonus differ.
            discountNode.SetActive(false);

            if (isDiscount)
            {
                if (originPackage.price != discountPackage.price || originPackage.amountGained != discountPackage.amountGained || originPackage.subGained != discountPackage.subGained)
                {
                    discountNode.SetActive(true);
                }
            }
        }
    }
}
