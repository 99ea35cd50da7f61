/*
 * AnimateHelpingHand always hides first, which stops any running loop, then puts the hand on the
 * first waypoint; only with two or more waypoints does it start MoveAlong, storing the coroutine
 * in _animation so that HideHelpingHand can stop it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Strange.Mediators;
using Alsanor.Utils.Math;

namespace Alsanor.Hex4
{
	/// <summary>
	/// The board's tutorial hand: it moves along the step's waypoints (positions in the board's
	/// space), segment by segment, waits at the end and starts again, until it is hidden.
	/// </summary>
	public class TutorialView : MediatableView, ITutorialView
	{
		public GameObject helpingHand;
		public float segmentDuration = 0.6f;
		public float pauseAtEnd = 0.5f;

		private IEnumerator _animation;

		public void AnimateHelpingHand(IList<Vector2F> waypoints)
		{
			HideHelpingHand();
			if (helpingHand == null || waypoints == null || waypoints.Count == 0)
			{
				return;
			}
			helpingHand.transform.localPosition = ToVector3(waypoints[0]);
			helpingHand.SetActive(true);
			if (waypoints.Count > 1)
			{
				// The copy keeps the loop's points fixed even if the caller later changes its own
				// list.
				_animation = MoveAlong(new List<Vector2F>(waypoints));
				StartCoroutine(_animation);
			}
		}

		public void HideHelpingHand()
		{
			if (_animation != null)
			{
				StopCoroutine(_animation);
				_animation = null;
			}
			NGUITools.SetActive(helpingHand, false);
		}

		private IEnumerator MoveAlong(List<Vector2F> waypoints)
		{
			while (true)
			{
				helpingHand.transform.localPosition = ToVector3(waypoints[0]);
				for (int i = 1; i < waypoints.Count; i++)
				{
					Vector3 from = ToVector3(waypoints[i - 1]);
					Vector3 to = ToVector3(waypoints[i]);
					float t = 0f;
					while (t < segmentDuration)
					{
						t += Time.deltaTime;
						// Vector3.Lerp clamps its factor to 0..1, so the frame that passes
						// segmentDuration lands on the segment's end; for example, t = 0.3 with
						// 0.6 puts the hand halfway.
						helpingHand.transform.localPosition = Vector3.Lerp(from, to, segmentDuration > 0f ? t / segmentDuration : 1f);
						yield return null;
					}
					// Places the hand exactly on the segment's end, where the next segment starts.
					helpingHand.transform.localPosition = to;
				}
				yield return new WaitForSeconds(pauseAtEnd);
			}
		}

		private static Vector3 ToVector3(Vector2F point)
		{
			return new Vector3(point.x, point.y, 0f);
		}
	}
}
