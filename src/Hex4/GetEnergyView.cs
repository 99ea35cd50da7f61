/*
 * Energy popup view. Each of its four buttons first needs a successful LockUI(0.4f), then raises
 * its event through DelayInvoke with zero delay. The two buy buttons send package indices 1 and 2,
 * and Init labels those same indices of the package list, so each price shown matches the package
 * the mediator buys.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Alsanor.Hex4 {
  public class GetEnergyView : WireableView, IGetEnergyView {
    public UILabel labelTitle;
    public UILabel labelTitleBg;
    public UILabel nextEnergyTimeLabel;
    public UILabel priceLabel;
    public UILabel priceBigLabel;

    public string titleText { get; set; }

    public event Action onCancel;

    public event Action onAskFor;

    public event Action<int> onBuyEnergy;

    /// <summary>
    /// Write-only; the value is dropped when no countdown label is assigned.
    /// </summary>
    public string nextEnergyTimeText {
      set {
        if(nextEnergyTimeLabel != null) {
          nextEnergyTimeLabel.text = value;
        }
      }
    }

    [Inject]
    public FrameUpdateSignal frameUpdate {
      get;
      set;
    }

    public void OnCancel() {
      if(!LockUI(0.4f)) {
        return;
      }
      StartCoroutine(DelayInvoke(onCancel, 0.0f));
    }

    public void OnAskFor() {
      if(!LockUI(0.4f)) {
        return;
      }
      StartCoroutine(DelayInvoke(onAskFor, 0.0f));
    }

    /// <summary>
    /// Needs at least three packages, because indices 1 and 2 are read and index 0 is not shown.
    /// </summary>
    public void Init(IList<EnergyPackage> list) {
      priceLabel.text = list[1].price.ToString();
      priceBigLabel.text = list[2].price.ToString();
    }

    public void OnBuyEnergy() {
      if(!LockUI(0.4f)) {
        return;
      }
      StartCoroutine(DelayInvoke(delegate () {
        onBuyEnergy(1);
      }, 0.0f));
    }

    public void OnBuyEnergyBig() {
      if(!LockUI(0.4f)) {
        return;
      }
      StartCoroutine(DelayInvoke(delegate () {
        onBuyEnergy(2);
      }, 0.0f));
    }
  }
}
