/*
 * Drives a map corner's Animator "state" integer from the player's level compared with
 * open_threshold. On Start, and on each later enable, the corner asks its parent WorldMapView_New
 * to refresh it. Clicking an activated or open corner asks the view to show the corner animation.
 * Any other click plays the click state and clears it half a second later.
 */
namespace Alsanor.Hex4
{
	using UnityEngine;

	public class WorldMapCorner : MonoBehaviour
	{
		public const int CORNER_STATE_IDLE = 0;

		public const int CORNER_STATE_ACTIVATE = 1;

		public const int CORNER_STATE_OPEN = 2;

		public const int CORNER_STATE_CLICK = 3;

		public Animator cornerAnimator;

		public int open_threshold;

		private int lastLevelNum;

		private WorldMapView_New worldMapView;

		private bool isInit = true;

		private void Start()
		{
			this.worldMapView = base.GetComponentInParent<WorldMapView_New>();
			this.worldMapView.OnRefreshMapCorner(this);
		}

		private void OnEnable()
		{
			// OnEnable can run before Start, while worldMapView is still null; Start then does the
			// first refresh itself.
			if (this.worldMapView != null)
			{
				this.worldMapView.OnRefreshMapCorner(this);
			}
		}

		public void onClick()
		{
			int integer = this.cornerAnimator.GetInteger("state");
			if (integer == CORNER_STATE_OPEN || integer == CORNER_STATE_ACTIVATE)
			{
				if (this.open_threshold == 1000)
				{
					DefaultButton.audioService.Play(AudioId.GachaStart, true);
				}
				this.worldMapView.ShowCornerAnim(this.open_threshold, null);
			}
			else
			{
				DefaultButton.audioService.Play(AudioId.GachaStart, true);
				this.cornerAnimator.SetInteger("state", CORNER_STATE_CLICK);
				base.Invoke("DelayReset", 0.5f);
			}
		}

		private void DelayReset()
		{
			// -1 matches none of the four corner state constants, so it leaves the click state
			// without picking another.
			this.cornerAnimator.SetInteger("state", -1);
		}

		public void SetState(int levelNum, System.Action<int> callback)
		{
			// The first call only snaps to open or idle, so a threshold already reached when the
			// map appears never activates and never fires the callback.
			if (this.isInit)
			{
				this.isInit = false;
				if (levelNum >= this.open_threshold)
				{
					this.cornerAnimator.SetInteger("state", CORNER_STATE_OPEN);
				}
				else
				{
					this.cornerAnimator.SetInteger("state", CORNER_STATE_IDLE);
				}
			}
			else if (levelNum == this.open_threshold)
			{
				// With threshold 20, moving from 19 to 20 activates and calls back once; a
				// previous level of 20 or more just shows open.
				if (this.lastLevelNum >= levelNum)
				{
					this.cornerAnimator.SetInteger("state", CORNER_STATE_OPEN);
				}
				else
				{
					this.cornerAnimator.SetInteger("state", CORNER_STATE_ACTIVATE);
					if (callback != null)
					{
						callback(levelNum);
					}
				}
			}
			else if (levelNum > this.open_threshold)
			{
				this.cornerAnimator.SetInteger("state", CORNER_STATE_OPEN);
			}
			else
			{
				this.cornerAnimator.SetInteger("state", CORNER_STATE_IDLE);
			}
			// Remembered so the next call can tell whether the threshold was just reached.
			this.lastLevelNum = levelNum;
		}
	}
}
