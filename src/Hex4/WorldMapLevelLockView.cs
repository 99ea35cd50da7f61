/*
 * A level node that also owns lock objects, which Start moves up to the node's parent. SetStars
 * treats 7 and 8 as extra codes that show or hide the locks and give the base animator state 4.
 * State 0 shows the locks, and any other state hides them before passing the state through.
 */
namespace Alsanor.Hex4
{
	using System.Collections;
	using UnityEngine;

	public class WorldMapLevelLockView : WorldMapLevelView_New
	{
		public const int Current_Locked = 7;

		public const int Current_Unlocked = 8;

		public int levelNum;

		public GameObject[] lockObj;

		public override LEVEL_TYPE nodeType
		{
			get
			{
				return LEVEL_TYPE.LOCK;
			}
		}

		protected override void Start()
		{
			base.Start();
			for (int i = 0; this.lockObj != null && i < this.lockObj.Length; i++)
			{
				// Once moved, the lock objects no longer follow transform changes made to the node
				// itself.
				this.lockObj[i].transform.SetParent(base.transform.parent);
			}
		}

		public void SetLockVisible(bool isVisible)
		{
			for (int i = 0; this.lockObj != null && i < this.lockObj.Length; i++)
			{
				this.lockObj[i].SetActive(isVisible);
			}
		}

		public void PlayClickAnimation()
		{
			// A coroutine cannot start on an inactive object, so the click animation is skipped
			// then.
			if (base.gameObject.activeInHierarchy)
			{
				base.StartCoroutine(this.DelayDisableClickAnimation());
			}
		}

		private IEnumerator DelayDisableClickAnimation()
		{
			this.clickAnimation.enabled = true;
			yield return new WaitForEndOfFrame();
			this.clickAnimation.Play("node_selectedAnimation");
			yield return new WaitForSeconds(0.8f);
			// The Animation is switched off again after 0.8 seconds, once the selected animation
			// has had time to play.
			this.clickAnimation.enabled = false;
			yield break;
		}

		public override void SetStars(int newState)
		{
			switch (newState)
			{
			case 7:
				this.SetLockVisible(true);
				base.SetStars(4);
				break;
			case 8:
				this.SetLockVisible(false);
				base.SetStars(4);
				break;
			default:
				if (newState != 0)
				{
					this.SetLockVisible(false);
					base.SetStars(newState);
				}
				else
				{
					base.SetStars(newState);
					this.SetLockVisible(true);
				}
				break;
			}
		}
	}
}
