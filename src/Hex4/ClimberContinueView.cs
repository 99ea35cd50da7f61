/*
 * Plays the fail-and-continue popup for a climber run. Refresh instantiates a Spine animation
 * under animContainer, holds it on "down", and a timed Invoke then starts it looping; Remove
 * destroys it. Button handlers lock the UI and raise onContinue or onBuyContinue through
 * DelayInvoke. Restart plays "retry" and later raises onResumeGame. continueAni is the state these
 * calls share, and Remove clears it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;

namespace Alsanor.Hex4
{
	public class ClimberContinueView : WireableView, IClimberContinueView
	{
		public event System.Action onBuyContinue;
		public event System.Action onContinue;
		public event System.Action onResumeGame;
		
		public UILabel titleLabel;
		public UILabel priceLabel;
		
		public ObjectiveCollectionView objectiveIconContainer;
		public UISprite discountSprite;
		public float boostIconOffset;

		/// <summary>
		/// Set by Refresh and cleared by Remove; PlayFailAnimation checks it for null because
		/// Remove may run before the one-second Invoke fires.
		/// </summary>
		private SkeletonAnimation continueAni;
		
		public Transform animContainer;
		
		public string titleText
		{
			get;
			set;
		}
		
		public override void Remove ()
		{
			if( continueAni != null )
			{
				NGUITools.DestroyImmediate(continueAni.gameObject);
				continueAni = null;
			}
		}

		public override void Refresh ()
		{
			titleLabel.text = titleText;

			// Each Refresh creates a fresh instance of the continue prefab and parents it under
			// animContainer.
			var ani_go = PrefabAssetPath.GetInstance("Prefabs/UI/Spine_Prefab/continue", animContainer);
			ani_go.SetActive(true);
			continueAni = ani_go.GetComponent<SkeletonAnimation>();
			// A time scale of zero holds the "down" animation still until PlayFailAnimation
			// restores it to 1 one second later.
			continueAni.timeScale = 0.0f;
			continueAni.state.SetAnimation(0, "down", false);
			this.Invoke("PlayFailAnimation", 1.0f);
		}
		
		void PlayFailAnimation()
		{
			if( continueAni != null )
			{
				continueAni.timeScale = 1.0f;
				// Queues "loop" after "down" on track 0 with a 1.4 second delay, so it repeats
				// from there.
				continueAni.state.AddAnimation(0, "loop", true, 1.4f);
			}
		}

		public void Init (IList<ObjectiveProgress> progress)
		{
			objectiveIconContainer.InitIcons( progress, false );
		}

		/// <summary>
		/// Moves the widget horizontally to offset and keeps its local y and z.
		/// </summary>
		void SetStars (UIWidget stars, float offset)
		{
			var position = stars.transform.localPosition;
			position.x = offset;
			stars.transform.localPosition = position;
		}
		
		public void SetPrice (int price, bool isDiscount)
		{
			// A price of 0 shows "Free"; any other value shows its digits, for example 9 gives
			// "9".
			if (price == 0)
				priceLabel.text = "Free";
			else
				priceLabel.text = price.ToString ();
			
			discountSprite.gameObject.SetActive (isDiscount);
		}


		public void OnContinue ()
		{
			// With no subscribers the click does nothing and the UI is not locked.
			if (onContinue != null)
			{
				NGUIMask.CurrentInstance.LockUI(2.0f);
				StartCoroutine (DelayInvoke (onContinue, 0));
			}
		}
		
		public void Restart()
		{
			// The 3 second lock covers the whole sequence: 0.5 seconds to DelayRestart, then 1.5
			// seconds until onResumeGame, about 2 seconds in total.
			NGUIMask.CurrentInstance.LockUI(3.0f);
			this.Invoke("DelayRestart", 0.5f);
		}
		
		void DelayRestart()
		{
			continueAni.state.SetAnimation(0, "retry", false);
			StartCoroutine(DelayResumeGame());
		}
		
		IEnumerator DelayResumeGame()
		{
			yield return new WaitForSeconds(1.5f);
			onResumeGame();
		}

		private void OnDestroy ()
		{
			ResourcesReloadManager.RemoveAllGafMovies(gameObject);
		}

		public void OnBuyContinue ()
		{
			if (onBuyContinue != null)
			{
				NGUIMask.CurrentInstance.LockUI(2.0f);
				StartCoroutine (DelayInvoke (onBuyContinue, 0));
			}
		}
	}
}
