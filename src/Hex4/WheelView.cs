/*
 * Wheel receiver that waits out each event's delay before acting. For SetColorCount it activates
 * only the light collection matching the count, and ActivateColor and Triggered then act on that
 * active collection. OnEvent reports just the delay as the event's duration.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Hex4
{
	public class WheelView : ComponentEventReceiverBase
	{
		public WheelLightsCollectionView[] lightCollectionViews;
		public GameObject triggerObject;

		private WheelLightsCollectionView _activeLightCollectionView;

		public override float OnEvent(ItemEvents.Event itemEvent)
		{
			StartCoroutine(ExecuteDelayed(itemEvent));
			return itemEvent.delay;
		}

		private IEnumerator ExecuteDelayed(ItemEvents.Event itemEvent)
		{
			yield return new WaitForSeconds(itemEvent.delay);

			switch (itemEvent.id) {
			case ItemEventId.SetColorCount:
				// The option must hold a boxed int; any other type throws when cast.
				int colorCount = (int)itemEvent.options ["color_count"];

				for (int i = 0; i < lightCollectionViews.Length; i++) {
					WheelLightsCollectionView lightView = lightCollectionViews [i];
					if (lightView.colorCount == colorCount) {
						lightCollectionViews [i].gameObject.SetActive (true);
						_activeLightCollectionView = lightView;
					}
					else {
						lightCollectionViews [i].gameObject.SetActive (false);
					}
					lightView.Reset ();
				}	

				// No matching collection leaves the previous active one still referenced.
				triggerObject.SetActive (false);
				break;
			case ItemEventId.ActivateColor:
				ColorId colorId = (ColorId)(int)itemEvent.options ["color"];
				// Needs an earlier SetColorCount that matched a collection; otherwise
				// _activeLightCollectionView is null.
				_activeLightCollectionView.ActivateColor (colorId);
				break;
			case ItemEventId.Triggered:
				_activeLightCollectionView.Reset ();
				break;
			}

			yield break;
		}
	}
}
