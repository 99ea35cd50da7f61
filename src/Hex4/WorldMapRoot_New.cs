/*
 * Turns taps on level nodes into onLevelClicked events that carry a zero-based level index, and
 * plays the node's selection animation. _levelSelected is set and cleared around the synchronous
 * event call, so it blocks only re-entrant selections made while handlers run.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Alsanor.Hex4
{
	public class WorldMapRoot_New : MonoBehaviour
	{
		private const float SELECTION_DELAY = 0.45f;

		public event Action<int> onLevelClicked;

		private bool _levelSelected;
		private float _lastTapTimestamp;

		public event Action onUnlockAnimationFinished;

		private void OnUnlockAnimationFinished()
		{
			AllowInteraction();
			onUnlockAnimationFinished();
		}

		public void OnLevelClick(WorldMapLevelView_New levelView)
		{
			// The animation starts on every tap, before the blocked check.
			StartCoroutine(DelayDisableClickAnimation(levelView));
			if (_levelSelected == false && levelView != null)
			{
				BlockInteraction();
				if (onLevelClicked != null)
					onLevelClicked(levelView.levelIndex - 1);
				AllowInteraction();
				DefaultButton.audioService.Play(AudioId.NeutralButtonReal, true);
			}
		}
		
		private IEnumerator DelayDisableClickAnimation(WorldMapLevelView_New levelView)
		{
			// Enabled, played after one frame, then disabled after 0.8 seconds so the node stops
			// animating.
			levelView.clickAnimation.enabled = true;
			yield return new WaitForEndOfFrame();
			levelView.clickAnimation.Play("node_selectedAnimation");
			yield return new WaitForSeconds(0.8f);
			levelView.clickAnimation.enabled = false;
		}

		private IEnumerator SendSelectionEventDelayed(int index)
		{
			yield return new WaitForSeconds(SELECTION_DELAY);
			if (onLevelClicked != null)
				onLevelClicked(index);
			AllowInteraction();
		}

		private void BlockInteraction()
		{
			_levelSelected = true;
		}

		private void AllowInteraction()
		{
			_levelSelected = false;
		}
	}
}
