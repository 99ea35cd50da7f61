/*
 * Spawns effect prefabs in response to item events. The prefab list is chosen by using the event
 * id's numeric value as an index into activatedEffects. OnEvent starts a coroutine that creates
 * the effects after the event delay, and it returns at once with the longest effect duration
 * divided by the speed, plus that delay, so callers know how long to wait. Effects that do not
 * destroy themselves are tracked in _currentEffects by EffectId. This tracking stops a second copy
 * of a running id and lets later effects remove earlier ones through effectsToRemove.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using EasingId = Alsanor.Utils.Tween.EasingId;


namespace Alsanor.Hex4
{
	[Serializable]
	[ExecuteInEditMode]
	[RequireComponent (typeof(ComponentView))]
	public class ComponentEffectView : ComponentEventReceiverBase
	{
		[Serializable]
		public class ListContainer
		{
			public List<GameObject> list = new List<GameObject> ();
		}
		
		/// <summary>
		/// Indexed by the integer value of ItemEventId. An event whose value is at or beyond Count
		/// triggers nothing, and an empty inner list spawns nothing.
		/// </summary>
		public List<ListContainer> activatedEffects = new List<ListContainer> ();

		public override float OnEvent (ItemEvents.Event itemEvent)
		{
			float effectDuration = 0;

			if (itemEvent.id == ItemEventId.LastHurrah) {
				// Nothing here resets the speed, so after LastHurrah every later event on this
				// component also runs at 3x and reports a third of the duration, e.g. 1.5 s
				// becomes 0.5 s.
				_effectSpeed = 3;
			}

			// little bit hacky
			if ((int)itemEvent.id < activatedEffects.Count) {
				ListContainer container = activatedEffects [(int)itemEvent.id];
				if (container.list.Count > 0) {
					StartCoroutine (DelayEffect (itemEvent, container.list));
					// The duration comes from the prefabs in the list, not from spawned instances,
					// and stays 0 when the list is empty.
					effectDuration = GetEffectDuration (container.list, itemEvent.options) + itemEvent.delay;
				}
				if (ShouldCleanUpAfterRunning (itemEvent)) {
					// With an empty list the delay is 0, so the object is destroyed at the next
					// wait.
					StartCoroutine (DelayedCleanup (effectDuration));
				}
			}
			return effectDuration;
		}

		private bool ShouldCleanUpAfterRunning (ItemEvents.Event itemEvent)
		{
			bool terminate = false;
			if (itemEvent.options.ContainsKey ("terminateAfterRunning")) {
				// The option must hold a boxed bool; any other type throws InvalidCastException.
				terminate = (bool)itemEvent.options ["terminateAfterRunning"];
			}
			return terminate;
		}

		IEnumerator DelayedCleanup (float delay)
		{
			yield return new WaitForSeconds (delay);
			Destroy (gameObject);
		}

		IEnumerator DelayEffect (ItemEvents.Event itemEvent, List<GameObject> list)
		{
			yield return new WaitForSeconds (itemEvent.delay);

			CreateEffects (itemEvent, list);
		}

		private void CreateEffects (ItemEvents.Event itemEvent, List<GameObject> list)
		{
			// Drops entries whose objects Unity has already destroyed, so a finished effect no
			// longer blocks its id below.
			CleanUp ();

			// create events for the different things
			foreach (var effect in list) {
				EffectView effectView = effect.GetComponent<EffectView> ();
				// previous effect did not finish and has same id
				if (HasEffectRunning (effectView.id)) {
					continue;
				}

				// The pool is looked up by prefab name, and a fresh instance is created only when
				// the pool returns null.
				GameObject go = ItemEffectPool.instance.GetObjectForType (effect.name);
				if (go == null) {
					go = Instantiate (effect, Vector3.zero, Quaternion.identity) as GameObject;
				}
				effectView = go.GetComponent<EffectView> ();
				if (effectView != null) {
					Vector3 offset = Vector3.zero;
					object value;
					if (itemEvent.options.TryGetValue ("offset", out value)) {
						offset = (Vector3)value;
					}
					
					go.SetActive (true);
					// Nested effects go under the first child and the others under this transform.
					// Global ones are placed locally first and then detached, which keeps their
					// world position.
					go.transform.parent = effectView.scope != EffectViewScope.Nested ? transform : transform.GetChild (0).transform;
					go.transform.localPosition = offset;
					go.transform.localScale = Vector3.one;
					if (effectView.scope == EffectViewScope.Global) {
						go.transform.parent = null;
					}

					//destroyed when finished will be pooled somewhere else
					if (!effectView.destroyWhenFinished) {
						// Dictionary.Add throws on a duplicate key. The HasEffectRunning check and
						// CleanUp keep the id free, including for a second prefab with the same id
						// in this list.
						_currentEffects.Add (effectView.id, go);
						// will never destroy after temporary otherwise
						StartCoroutine (RemoveDelayed (go, effectView.duration));
					}

					// Destroys and untracks the objects for every id listed in this effect's
					// effectsToRemove before the new effect starts.
					RemovePreviousEffects (effectView);
					effectView.Init (itemEvent.options);
					// Run gets the same speed factor that GetEffectDuration divides by.
					effectView.Run (_effectSpeed);
				}
			}
		}
		
		private bool HasEffectRunning (EffectId id)
		{
			if (_currentEffects.ContainsKey (id)) {
				return true;
			}
			return false;
		}

		void RemovePreviousEffects (EffectView effectViewComponent)
		{	
			EffectId[] removeIds = effectViewComponent.effectsToRemove;
			if (removeIds.Length > 0) {
				foreach (EffectId effId in removeIds) {
					if (_currentEffects.ContainsKey (effId)) {
						GameObject go = _currentEffects [effId];
						if (go != null) {
							Destroy (go);
						}
						_currentEffects.Remove (effId);
					}
				}
			}
		}

		void CleanUp ()
		{
			// Keys are collected first because removing from a Dictionary while enumerating it
			// throws.
			List<EffectId> destroyedIds = new List<EffectId> ();
			foreach (KeyValuePair<EffectId, GameObject> current in _currentEffects) {
				if (current.Value == null) {
					destroyedIds.Add (current.Key);
				}
			}
			foreach (EffectId destroyedId in destroyedIds) {
				_currentEffects.Remove (destroyedId);
			}
		}

		/// <summary>
		/// Returns the longest duration, not the sum, divided by _effectSpeed, and skips prefabs
		/// without an EffectView. For example, durations 1.2 and 0.8 at speed 3 give 0.4.
		/// </summary>
		float GetEffectDuration (List<GameObject> list, IDictionary<string, object> options)
		{
			float totalDuration = 0;
			float dur = 0;
			foreach (var effect in list) {
				EffectView effectView = effect.GetComponent<EffectView> ();
				if (effectView != null) {
					dur = effectView.GetDuration (options);
					if (dur > totalDuration)
						totalDuration = dur;
				}
			}
			totalDuration = totalDuration / _effectSpeed;
			return totalDuration;
		}

		void OnDestroy ()
		{
			_currentEffects.Clear ();
		}

		IEnumerator RemoveDelayed (GameObject go, float delay)
		{
			yield return new WaitForSeconds (delay);
			Destroy (go);
		}
		
		/// <summary>
		/// Values can turn into destroyed objects, which Unity compares equal to null; CleanUp
		/// relies on that.
		/// </summary>
		private Dictionary<EffectId, GameObject> _currentEffects = new Dictionary<EffectId, GameObject> ();
		private float _effectSpeed = 1;
	}
}
