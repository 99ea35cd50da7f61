/*
 * NGUI view for the HUD. The mediator writes texts through properties with private getters, and
 * RefreshLabel copies them to labels. RefreshCoin and RefreshCurrency format and show the animated
 * counter values directly. The purchase and invite buttons call LockUI(0.4f), skip the press when
 * it returns false, and raise their event only if it has a subscriber.
 */
using System;
using Alsanor.Foundation;
using UnityEngine;

namespace Alsanor.Hex4 {
public class AppHUDView : WireableView, IAppHUDView {
   public UILabel timeToNextLifeLabel;
   public UILabel currencyLabel;
   public UILabel coinLabel;

   public UISprite[] hearts;
   
   //energy
   public UILabel energyAmountLabel;
   public GameObject energyPanel;

   public GameObject currencySale;
   public GameObject energySale;
   public GameObject coinSale;
   public GameObject settingNode;
   public GameObject rechargeSpeedUp;

   private bool _useEnergy;

   public event Action onAddCurrency;
   public event Action onAddEnergy;
   public event Action onInvite;
   public event Action onAddCoin;
   public event Action onSetting;

   public string nextLiveAtText {private get; set;}

   public string currencyText {private get; set;}
   public string coinText {private get; set;}

   public int lives {private get; set;}

    public string energy
    {
        private get;set;
    }


   override public void Refresh() {
       RefreshLabel();
       // Reactivating here undoes the deactivation in the mediator's OnHide.
       NGUITools.SetActive(gameObject, true);
   }

   public void SetActivity(IActivityConfig activity)
   {
       // CheckActivity runs first so the flags read below reflect the current activity state.
       activity.CheckActivity();
       currencySale.SetActive(activity.discountCurrency);
       energySale.SetActive(activity.discountEnergy);
       coinSale.SetActive(activity.discountCoin);
       rechargeSpeedUp.SetActive(activity.energyRecharge);

       if (activity.energyRecharge)
       {
           // Unity colors take components from 0 to 1, hence the division by 255. The label turns
           // reddish while the recharge boost is active and brown otherwise.
           timeToNextLifeLabel.color = new UnityEngine.Color(255f / 255, 90f / 255, 90f / 255);
       }
       else
       {
           timeToNextLifeLabel.color = new UnityEngine.Color(140f / 255, 89f / 255, 48f / 255);
       }
   }

   public void RefreshLabel()
   {
       currencyLabel.text = currencyText;
       coinLabel.text = coinText;
       energyAmountLabel.text = energy;
       timeToNextLifeLabel.text = nextLiveAtText;
   }

   public void SetUseEnergy(bool useEnergy)
   {
       _useEnergy = useEnergy;
       NGUITools.SetActive(energyPanel, useEnergy);
   }

   public void OnAddCurrency()
   {
       if (!LockUI(0.4f))
       {
           return;
       }
       if(onAddCurrency != null)
           onAddCurrency();
   }

   public void OnAddEnergy()
   {
       if (!LockUI(0.4f))
       {
           return;
       }
       if(onAddEnergy != null)
           onAddEnergy();
   }

   public void OnAddCoin()
   {
        if (!LockUI(0.4f))
        {
            return;
        }
        if(onAddCoin != null)
       onAddCoin();
   }

   public void RefreshCoin(int coin)
   {
       // "n0" gives grouped digits with no decimals, so 12345 becomes "12,345" under an English
       // culture.
       coinText = coin.ToString("n0");
       coinLabel.text = coinText;
   }

   public void RefreshCurrency(int currency)
   {
       currencyText = currency.ToString("n0");
       currencyLabel.text = currencyText;
   }

   public void OnInviteFriend()
   {
       if(!LockUI(0.4f))
       {
           return;
       }
        if(onInvite != null)
            onInvite();
    }

   public void OnSetting()
   {
       // Uses the global mask's 1 s lock without checking its result. It then passes onSetting to
       // the DelayInvoke coroutine with a zero delay instead of raising it directly.
       NGUIMask.CurrentInstance.LockUI(1.0f);
       StartCoroutine(DelayInvoke(onSetting, 0.0f));
   }


   public void ShowSetting(bool show)
   {
        // The mediator passes true only when WorldMap is on the screen stack.
        settingNode.SetActive(show);
    }
}

}
