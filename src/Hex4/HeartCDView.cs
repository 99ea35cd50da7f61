/*
 * Two-button view that forwards cancel and friend clicks as events to its mediator.
 */
using UnityEngine;
using System;

namespace Alsanor.Hex4 {
  public class HeartCDView : WireableView, IHeartCDView {

    public event Action onCancel;

    public event Action onFriend;

    public void OnCancel() {
      onCancel();
    }

    public void OnFreind() {
      onFriend();
    }
  }
}
