/*
 * A level node's Animator "state" integer shows its look: 0 locked, 1–3 stars, 4 current, 5
 * flying. PlayGAFAnimation stores a star state and waits half a second. It then borrows a fly-star
 * clip from the parent WorldMapView_New, plays it inside flyStarContainer and switches the node to
 * flying. When the clip stops, DelayAnimaton hands it back and reapplies the stored state.
 * ClearGAF is the one path that unhooks the handler and returns the clip, and it also runs on
 * destroy.
 */
namespace Alsanor.Hex4
{
	using System.Collections;
	using UnityEngine;

	public class WorldMapLevelView_New : MonoBehaviour, IWorldMapLevelView_New
	{
		public const int Locked = 0;

		public const int Star_1 = 1;

		public const int Star_2 = 2;

		public const int Star_3 = 3;

		public const int Current = 4;

		public const int Flying = 5;

		public int levelIndex;

		public UISprite nodeSprite;

		public UILabel label;

		public float ANIMATION_INTERVAL = 0.1f;

		private GAF.Core.GAFMovieClip currentFlyAni;

		public GameObject flyStarContainer;

		private WorldMapView_New worldMapView;

		public Animator animator;

		public Animation clickAnimation;

		private int currentState;

		public Vector3 node_offset;

		public virtual LEVEL_TYPE nodeType
		{
			get
			{
				return LEVEL_TYPE.NORMAL;
			}
		}

		private void OnEnable()
		{
			base.transform.localScale = Vector3.one;
		}

		protected virtual void Start()
		{
			this.worldMapView = base.GetComponentInParent<WorldMapView_New>();
		}

		private void OnDestroy()
		{
			this.ClearGAF();
			this.worldMapView = null;
		}

		public void RefreshLevelNumber()
		{
			if (this.label != null)
			{
				this.label.text = this.levelIndex.ToString();
			}
		}

		public void PlayGAFAnimation(int starIndex)
		{
			// Indices below 1 become 1, e.g. 0 gives 1, so the clip ID and the restored state are
			// at least one.
			if (starIndex <= 0)
			{
				starIndex = 1;
			}
			// Stored now so DelayAnimaton can restore this state after the flying animation.
			this.currentState = starIndex;
			base.StartCoroutine(this.DelayNodeFlyingAni(starIndex));
		}

		private IEnumerator DelayNodeFlyingAni(int startIndex)
		{
			yield return new WaitForSeconds(0.5f);
			this.currentFlyAni = this.worldMapView.GetFlyStarByID(startIndex);
			// If no clip comes back, nothing plays and the stored state is not reapplied.
			if (this.currentFlyAni != null)
			{
				this.currentFlyAni.transform.SetParent(this.flyStarContainer.transform);
				this.currentFlyAni.transform.localPosition = Vector3.zero;
				this.currentFlyAni.transform.localScale = Vector3.one;
				this.currentFlyAni.gameObject.SetActive(true);
				// ClearGAF removes this handler before handing the clip back, so a reused clip
				// does not call back into this node.
				this.currentFlyAni.on_stop_play += this.DelayAnimaton;
				this.currentFlyAni.gotoAndPlay(1u);
				yield return new WaitForSeconds(0.4f);
				this.animator.enabled = true;
				yield return new WaitForEndOfFrame();
				this.animator.SetInteger("state", Flying);
			}
			yield break;
		}

		public void StopGAFAnimation()
		{
			this.ClearGAF();
		}

		public virtual void SetStars(int newState)
		{
			// Re-enabled first because OnDisableAnimator may have switched the Animator off.
			this.animator.enabled = true;
			this.currentState = newState;
			this.animator.SetInteger("state", this.currentState);
		}

		public void OnDisableAnimator()
		{
			this.animator.enabled = false;
		}

		public void DelayAnimaton(GAFInternal.Core.IGAFMovieClip _mc)
		{
			this.ClearGAF();
			this.SetStars(this.currentState);
		}

		public void ClearGAF()
		{
			// Without worldMapView (before Start or after destroy) the clip is only forgotten, not
			// returned or hidden.
			if (this.currentFlyAni != null && this.worldMapView != null)
			{
				this.currentFlyAni.on_stop_play -= this.DelayAnimaton;
				this.currentFlyAni.gameObject.SetActive(false);
				this.worldMapView.ResumeFlyStar(this.currentFlyAni);
			}
			this.currentFlyAni = null;
		}
	}
}
