/*
 * Two-button view that forwards send and select-all clicks as events to its mediator.
 */
using UnityEngine;
using System;

namespace Alsanor.Hex4 {
  public class HeartRequestView : WireableView, IHeartRequestView {
    public event Action onSend;

    public event Action onSelectAll;

    public void OnSend() {
      onSend();
    }

    public void OnSelectAll() {
      onSelectAll();
    }
  }
}
