/*
 * Drives one mini-level node on the world map: a corner lock animator, a mini state animator, star
 * progress labels and two tips. Clicks on the node or its corner lock are routed by the lock
 * state. An open lock forwards the click to the parent WorldMapView_New. An active lock plays the
 * open animation and, 2 seconds later, asks the map view to show the mini level. Any other state
 * plays the click animation, toggles a tip and resets the animator after 0.5 seconds.
 * SetStarProgress must run before OnPayUnlockMini, because it stores the star shortfall that the
 * pay path needs.
 */
using UnityEngine;
using System;
using System.Collections;
using GAF.Core;

namespace Alsanor.Hex4
{
	public class WorldMapMiniLevelView : MonoBehaviour
	{

                public int unlockLevel { get; set; }
                public int currentLevel { get; set; }

		/// <summary>
		/// These values are written to the "state" integer of preMiniLockAnimator and mirrored in
		/// preMiniLockState; DelayReset writes -1, which matches none of them.
		/// </summary>
		public const int CORNER_STATE_IDLE = 0;
		public const int CORNER_STATE_ACTIVATE = 1;
		public const int CORNER_STATE_OPEN = 2;
		public const int CORNER_STATE_CLICK = 3;

		public int miniID;
		public UILabel label;
		public UISprite[] progress;
		public UISprite[] progress_shadow;
		public Animator miniStateAnimator;
		public Animator preMiniLockAnimator;
		public WorldMapView_New worldMapView;
		
		public UILabel totalStarLabel;
		public UILabel currentStarLabel;
		public UISprite starProgressSprite;
		public GameObject tip;
		public UILabel totalStarActLabel;
		public UILabel currentStarActLabel;
		public UILabel payUnlockPrice;
		public UISprite  starProgressActSprite;
		public GameObject tipAct;		
		public GAFMovieClip[] mcs;
		
		[HideInInspector]
		public int currentState = 0;
		[HideInInspector]
		public int worldMapStartLevel;
		[HideInInspector]
		public int requireStarNum; 
 		[HideInInspector]
		public int currentStarNum; 
		[HideInInspector]
		public bool isPayUnlockMiniActivity;
		/// <summary>
		/// The owner assigns this; it receives the star shortfall, miniID and a callback to run
		/// once the unlock is paid.
		/// </summary>
		public Action<int, int, Action> payUnlock; 

		/// <summary>
		/// SetStarProgress stores the star shortfall here; OnPayUnlockMini does nothing while it is
		/// zero or less.
		/// </summary>
		private int diffStar;
		/// <summary>
		/// Starts at 0 (idle), so clicks before SetMiniLockState only play the click feedback and
		/// toggle a tip.
		/// </summary>
		private int preMiniLockState;

		public void Start()
		{
			// Both parent components must exist, because Refresh below calls worldMapView without
			// a null check.
			worldMapView =  GetComponentInParent<WorldMapView_New>();
			WorldMapPath_New path = GetComponentInParent<WorldMapPath_New>();
			worldMapStartLevel = path.startLevel;
			Refresh();
		}

		public void OnEnable()
		{
			// OnEnable can run before Start has cached worldMapView, hence the check; later
			// enables refresh the node again.
			if(worldMapView != null)
				worldMapView.OnRefreshMiniLevel(this);
		}

		public void Refresh()
		{
			HideTip();
			worldMapView.OnRefreshMiniLevel(this);
		}
	
		public  void OnPreMiniLevelClick()
		{
			// Reads the animator rather than preMiniLockState, so the corner reacts to the state
			// it is currently showing.
			int state = preMiniLockAnimator.GetInteger("state");

			DefaultButton.audioService.Play(AudioId.GachaStart, true);

			if(state == CORNER_STATE_ACTIVATE)
			{
				preMiniLockAnimator.SetInteger("state", CORNER_STATE_OPEN);
				preMiniLockState = CORNER_STATE_OPEN;
				worldMapView.OnMiniLockClick(miniID);

				// The method is invoked by name, so renaming OnDelayShowMiniLevelView stops this
				// call without a compile error.
				Invoke("OnDelayShowMiniLevelView", 2f);				
			}
			else
			{
				preMiniLockAnimator.SetInteger("state", CORNER_STATE_CLICK);
				ShowTip();
				
				Invoke("DelayReset", 0.5f);
			}
		}
	
		private void DelayReset()
		{
			// -1 matches no corner constant, so the next click writes CORNER_STATE_CLICK as a
			// changed value again.
			preMiniLockAnimator.SetInteger("state", -1);
		}

		public void HideTip()
		{
			if(tip != null)
				tip.SetActive(false);
				
			if(tipAct != null)
				tipAct.SetActive(false);
		}

		private void ShowTip()
		{
			// Toggles the tip that belongs to the active mode and hides the other one; tipAct may
			// be null, but tip is used unchecked.
			if(isPayUnlockMiniActivity)
			{
				if(tipAct != null) tipAct.SetActive(!tipAct.activeSelf);
				tip.SetActive(false);
			}
			else
			{
				tip.SetActive(!tip.activeSelf);
				if(tipAct != null) tipAct.SetActive(false);
				
			}
		}
		
		public void OnMiniLevelClick()
		{
			// Has the same three branches as OnPreMiniLevelClick but is keyed on the cached
			// preMiniLockState, and an open lock forwards the click to the map view instead of
			// reopening.
			if(preMiniLockState == CORNER_STATE_OPEN)
			{
				worldMapView.OnMiniLevelClick(this);
			}
			else if(preMiniLockState == CORNER_STATE_ACTIVATE)
			{
				preMiniLockAnimator.SetInteger("state", CORNER_STATE_OPEN);
				preMiniLockState = CORNER_STATE_OPEN;
				worldMapView.OnMiniLockClick(miniID);
				
				Invoke("OnDelayShowMiniLevelView", 2f);				
			}
			else
			{
				preMiniLockAnimator.SetInteger("state", CORNER_STATE_CLICK);
				ShowTip();
				
				Invoke("DelayReset", 0.5f);
			}
		}

		public void OnPayUnlockMini()
		{
			// Example: with 12 stars required and 9 held, diffStar 3 is passed to payUnlock
			// together with miniID.
			if(payUnlock != null && diffStar > 0)
			{
				payUnlock.Invoke(diffStar, miniID, () =>
				{
					// The callback queues work through Loom.QueueOnMainThread: the first action
					// hides the tips and sets ACTIVATE, and the second, queued with 0.1f, moves to
					// OPEN and follows the normal open path.
					Loom.QueueOnMainThread(()=>
					{
						HideTip();
						preMiniLockAnimator.SetInteger("state", CORNER_STATE_ACTIVATE);
					}, 0f);
					Loom.QueueOnMainThread(()=>
					{
						preMiniLockAnimator.SetInteger("state", CORNER_STATE_OPEN);
						preMiniLockState = CORNER_STATE_OPEN;
						worldMapView.OnMiniLockClick(miniID);
						
						Invoke("OnDelayShowMiniLevelView", 2f);				
					},  0.1f);
				});
			}
		}
	
		void OnDelayShowMiniLevelView()
		{
			worldMapView.OnDelayShowMiniLevelView(this);
		}

		public void SetTxt(string txt)
		{
			if(label != null)
				label.text = txt;
		}
		
		public void SetMiniLockState(bool isUnlock)
		{
			// Only raises the state. isUnlock gives OPEN, and enough stars plus a high enough
			// level give ACTIVATE; otherwise nothing changes. Example: 30 of 30 stars,
			// currentLevel 40, unlockLevel 35 and isUnlock false give ACTIVATE.
			if(isUnlock || (currentStarNum >= requireStarNum && currentLevel >= unlockLevel )  )
			{
			 	if(isUnlock)
				{
					preMiniLockState = CORNER_STATE_OPEN;
					preMiniLockAnimator.SetInteger("state", CORNER_STATE_OPEN);
				}
			 	else
				{
					preMiniLockState = CORNER_STATE_ACTIVATE;
					preMiniLockAnimator.SetInteger("state", CORNER_STATE_ACTIVATE);
				}
			}
		}
		
		public void SetMiniState(int state)
		{
			currentState = state;
			// State 1 waits 0.5 seconds in OnGotMini, which then also reports the mini to the map
			// view; other states apply at once.
			if(currentState == 1)
			{			
				StartCoroutine(OnGotMini());
			}
			else
			{
				miniStateAnimator.SetInteger("state", state);
			}
		}
		
		IEnumerator OnGotMini()
		{
			yield return new WaitForSeconds(0.5f);
			
			// Reads currentState after the wait, so a SetMiniState call made during those 0.5
			// seconds takes effect here.
			miniStateAnimator.SetInteger("state", currentState);
				
			worldMapView.OnGotMini(miniID);	
		}

		public void SetStars(int newState)
		{
			// progress_shadow must be at least as long as progress. Each slot shows either its
			// star or its shadow; for example, newState 2 with three slots shows two stars and one
			// shadow.
			for(int i = 0; i < progress.Length; ++i)
			{
				UISprite sprite = progress[i];
				UISprite sprite_shadow = progress_shadow[i];
				if(i < newState)
				{
					sprite.gameObject.SetActive(true);
					sprite_shadow.gameObject.SetActive(false);
				}
				else
				{
					sprite.gameObject.SetActive(false);
					sprite_shadow.gameObject.SetActive(true);
				}
			}
		}

		public void SetStarProgress(string current, string  total,float starProgress,int _diffStar)
		{
			// The Act labels, the Act sprite and the price label are optional and mirror the plain
			// ones.
			diffStar = _diffStar;
			currentStarLabel.text = current;
			if(currentStarActLabel != null) currentStarActLabel.text = current;
			totalStarLabel.text = total;
			if(totalStarActLabel != null) totalStarActLabel.text = total;
			starProgressSprite.fillAmount = starProgress; 
			if(starProgressActSprite != null) starProgressActSprite.fillAmount = starProgress; 
			if(payUnlockPrice != null) payUnlockPrice.text = diffStar.ToString();
		}

		void OnDestroy()
		{
			// Releases the GAF movies registered under this object when it is destroyed.
			ResourcesReloadManager.RemoveAllGafMovies(gameObject);
		}
	}
}
