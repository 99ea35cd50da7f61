using System.Collections;
using UnityEngine;

namespace Alsanor.Hex4
{
	/// <summary>
	/// The boss on the board: its hitpoint bar shrinks with each hit (HitpointsChanged events; the
	/// first event's starting hitpoints are the full bar) and a stun shows its stars. Whether the
	/// boss is stunned is one flag for the whole game (the round's boss model reads and writes
	/// stunned).
	/// </summary>
	public class BossView : ComponentEventReceiverBase
	{
		private const string HIT_TRIGGER = "Hit";

		public static bool stunned;

		public Transform hitpointsBar;
		public GameObject stunnedEffect;
		public Animator animator;

		private int _maxHitpoints;

		public override float OnEvent(ItemEvents.Event itemEvent)
		{
			if (itemEvent.id != ItemEventId.HitpointsChanged)
			{
				return 0;
			}
			StartCoroutine(ShowHitpoints(itemEvent));
			return itemEvent.delay;
		}

		private IEnumerator ShowHitpoints(ItemEvents.Event itemEvent)
		{
			yield return new WaitForSeconds(itemEvent.delay);
			int hitpoints = ReadInt(itemEvent, EffectOptions.HITPOINTS);
			int start = ReadInt(itemEvent, EffectOptions.HITPOINTS_START);
			if (_maxHitpoints <= 0)
			{
				_maxHitpoints = Mathf.Max(start, hitpoints);
			}
			if (hitpointsBar != null && _maxHitpoints > 0)
			{
				Vector3 scale = hitpointsBar.localScale;
				scale.x = Mathf.Clamp01((float)hitpoints / _maxHitpoints);
				hitpointsBar.localScale = scale;
			}
			object isStunned;
			NGUITools.SetActive(stunnedEffect, itemEvent.options.TryGetValue(EffectOptions.STUNNED, out isStunned) && isStunned is bool && (bool)isStunned);
			if (animator != null && hitpoints < start)
			{
				animator.SetTrigger(HIT_TRIGGER);
			}
		}

		private static int ReadInt(ItemEvents.Event itemEvent, string key)
		{
			object value;
			return itemEvent.options.TryGetValue(key, out value) && value is int ? (int)value : 0;
		}
	}
}
