/*
 * Visual for a board item. On Awake it collects every ComponentEventReceiverBase beneath it and
 * then forwards item events to them. A batch of events is first pruned of conflicting ones, then
 * each event goes to all receivers, and the longest reported duration is returned. Sprite layers
 * are kept by index and changed at end of frame. A newer request for an index replaces a pending
 * one, and a null sprite name removes that layer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Utils;
using Alsanor.Utils.Math;

namespace Alsanor.Hex4
{
	[Serializable]
	public class ComponentView : RegistryView, IComponentView
	{
		private void Awake ()
		{
			// Gathered once, so receivers added later are never notified, and inactive children
			// are skipped by default. Until Awake runs the array is empty, so events are ignored.
			_evenReceivers = GetComponentsInChildren<ComponentEventReceiverBase> ();
		}

		public void SetToInitalState ()
		{
			ItemEvents.Event itemEvent;
			itemEvent = new ItemEvents.Event ();
			itemEvent.id = ItemEventId.Initial;
			
			HandleItemEvent (itemEvent);
		}

		public float HandleItemEvents (List<ItemEvents.Event> listOfEvents)
		{
			// some events have to be removed in some important scenarios e.g. decay and dissolve at the same time
			listOfEvents = RemoveConflictingEvents (listOfEvents);
			
			float executionTime = 0;
			foreach (var itemEvent in listOfEvents) {
				// Events are sent together, and the batch reports the longest of them, e.g. 0.3
				// and 0.5 give 0.5.
				executionTime = Mathf.Max (executionTime, HandleItemEvent (itemEvent));
			}
			return executionTime;
		}
		
		private float HandleItemEvent (ItemEvents.Event itemEvent)
		{
			float setDuration = 0.0f;
			foreach (var receiver in _evenReceivers) {
				float duration = receiver.OnEvent (itemEvent);
				if (duration > setDuration) {
					setDuration = duration;
				}
			}

			return setDuration;
		}

		public void UpdatePosition (float x, float y)
		{
			Vector3 newPositon = transform.localPosition;
			newPositon.x = x;
			newPositon.y = y;
			transform.localPosition = newPositon;
		}

		public void UpdateLayer (int index, string spriteName, string layerName, int cullingLayer, Vector4<float> color = null)
		{
			// Only a layer update for the same index still waiting for end of frame is cancelled.
			Coroutine pending;
			if (_pendingLayerUpdates.TryGetValue (index, out pending) && pending != null) {
				StopCoroutine (pending);
			}
			_pendingLayerUpdates [index] = StartCoroutine (DelayedUpdateLayerRoutine (index, spriteName, layerName, cullingLayer, color));
		}

		public void Remove (float delay = 0)
		{
			Destroy (gameObject, delay);
		}

		IEnumerator DelayedUpdateLayerRoutine (int index, string spriteName, string layerName, int cullingLayer, Vector4<float> color = null)
		{
			yield return new WaitForEndOfFrame ();
			GameObject layer;
			// TryGetValue leaves layer null when the index has no layer yet.
			_layers.TryGetValue (index, out layer);

			if (spriteName != null) {
				// A layer is created lazily, only when a sprite is to be shown.
				layer = layer ?? CreateLayer (index);
				layer.layer = cullingLayer;

				SpriteRenderer spriteRenderer = layer.GetComponent<SpriteRenderer> ();
				spriteRenderer.sprite = spriteRegistry.GetSprite (spriteName);
				spriteRenderer.sortingLayerName = layerName;
				float scale = 0.75f;
				// Every layer is drawn at 0.75 scale, whatever the request.
				layer.transform.localScale = new Vector3 (scale, scale, 1);
				if (color != null) {
					// Reading material gives this renderer its own material instance, so tinting
					// one layer leaves the others unchanged.
					spriteRenderer.material.color = new Color (color.r, color.g, color.b, color.a);
				}

			} else if (layer != null) {
				// A null sprite name destroys the layer at that index; if there is none, nothing
				// happens.
				_layers.Remove (index);
                Destroy (layer);
			}
		}

		private GameObject CreateLayer (int index)
		{
			GameObject layer = this.CreateFromResources<GameObject>("Prefabs/Game/BoardItemLayer");
			// Layers go under the first child, so this object needs at least one child or GetChild
			// throws.
			layer.transform.parent = transform.GetChild (0).transform;
			layer.transform.localPosition = Vector3.zero;

			_layers [index] = layer;
			return layer;
		}
		
		/// <summary>
		/// Mutates and returns the caller's own list. The rule order matters: for [SpiralIn,
		/// Dissolve, Idle], Dissolve first removes Idle and then SpiralIn removes Dissolve, which
		/// leaves [SpiralIn].
		/// </summary>
		private List<ItemEvents.Event> RemoveConflictingEvents (List<ItemEvents.Event> listOfEvents)
		{
			ExcludeEventsOfType (listOfEvents, ItemEventId.Dissolve, ItemEventId.Idle);
			ExcludeEventsOfType (listOfEvents, ItemEventId.Activated, ItemEventId.Idle);
			ExcludeEventsOfType (listOfEvents, ItemEventId.SpiralIn, ItemEventId.Dissolve);
			return listOfEvents;
		}
		
		private IDictionary<int, GameObject> _layers = new Dictionary<int, GameObject> ();

		private IDictionary<int, Coroutine> _pendingLayerUpdates = new Dictionary<int, Coroutine> ();
		
		private ComponentEventReceiverBase[] _evenReceivers = new ComponentEventReceiverBase[0];
		
		private static void ExcludeEventsOfType (List<ItemEvents.Event> listOfEvents, ItemEventId lookForID, ItemEventId removeID)
		{
			for (int i = 0; i < listOfEvents.Count; i++) {
				ItemEvents.Event nextEvent = listOfEvents [i];
				if (nextEvent.id == lookForID) {
					// One match for lookForID is enough to remove every event with removeID, and
					// the scan then stops.
					listOfEvents.RemoveAll (e1 => e1.id == removeID);
					break;
				}
			}
		}
	}
}
