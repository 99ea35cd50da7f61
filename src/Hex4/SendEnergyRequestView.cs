/*
 * Raises onCancel through DelayInvoke when the cancel button handler runs, unless LockUI(0.4f)
 * returns false.
 */
using System;
using UnityEngine;
using Pitaya;
using Pitaya.Services;

namespace Alsanor.Hex4
{
    public class SendEnergyRequestView : WireableView,ISendEnergyRequestView
    {
        public event Action onCancel = delegate { };

    	public void OnCancel()
    	{
            if (!LockUI(0.4f)) return;
            StartCoroutine(DelayInvoke(onCancel, 0f));
    	}
	
	
    }
}
