using System;
using System.Collections;
using UnityEngine;
using Alsanor.Strange.Mediators;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Base of the game's screen views. A screen view is its own managed view (one layout for
	/// every orientation), so its ManagedMediator shows and hides it through Show, Hide and
	/// TriggerAnimation; a container for several orientations can set itself as orientatedView.
	/// Remove (MediatableView's) cleans up and destroys the view when its screen closes, so the
	/// next showing makes a new one; a view that is to stay overrides Remove.
	/// LockUI guards buttons against double taps; DelayInvoke runs a button's action a moment
	/// later in a coroutine.
	/// </summary>
	public class WireableView : MediatableView, IWireableView, IManagedView
	{
		/// <summary>
		/// Seconds the "Hide" animation plays before the view is deactivated.
		/// </summary>
		protected const float ANIMATION_STATE_HIDE_TIME = 0.5f;

		private const string SHOW_TRIGGER = "Show";
		private const string HIDE_TRIGGER = "Hide";

		private bool _isAcceptInput = true;
		private bool _movedAwayForLoading;
		private Vector3 _positionBeforeLoading;
		private IOrientatedView _orientatedView;
		private IUITransitionState _uiTransitionState;

		public event Action wireUp;

		/// <summary>
		/// The container that holds this view for the current orientation; the view itself when
		/// none was set.
		/// </summary>
		public IOrientatedView orientatedView
		{
			get { return _orientatedView ?? this; }
			set { _orientatedView = value; }
		}

		public IUITransitionState uiTransitionState
		{
			set { _uiTransitionState = value; }
		}

		public IMediatableView currentView
		{
			get { return this; }
		}

		public ScreenOrientation orientation { get; private set; }

		/// <summary>
		/// One layout serves every orientation, so nothing is rewired.
		/// </summary>
		public void SetOrientation(ScreenOrientation orientation)
		{
			this.orientation = orientation;
		}

		/// <summary>
		/// Raises wireUp, so the mediator wires itself to this view again.
		/// </summary>
		protected void RaiseWireUp()
		{
			if (wireUp != null)
			{
				wireUp();
			}
		}

		public virtual void Refresh()
		{
		}

		/// <summary>
		/// While the loading screen is up the view is moved far off screen instead of being
		/// deactivated, so its components keep running.
		/// </summary>
		public virtual void HideWhenLoading()
		{
			if (!_movedAwayForLoading)
			{
				_positionBeforeLoading = transform.localPosition;
				_movedAwayForLoading = true;
			}
			transform.localPosition = new Vector3(10000, 0, 0);
		}

		public virtual void ShowAfterLoading()
		{
			if (_movedAwayForLoading)
			{
				transform.localPosition = _positionBeforeLoading;
				_movedAwayForLoading = false;
			}
		}

		/// <summary>
		/// Activates the view and plays its "Show" animation; it takes input again (a lock whose
		/// timer stopped when the view was deactivated is over).
		/// </summary>
		public virtual void Show()
		{
			UnlockUI();
			gameObject.SetActive(true);
			TriggerAnimation(SHOW_TRIGGER);
		}

		/// <summary>
		/// Plays the "Hide" animation and deactivates the view ANIMATION_STATE_HIDE_TIME later;
		/// then the callback runs. An inactive view is done at once.
		/// </summary>
		public virtual void Hide(Action callback)
		{
			if (!gameObject.activeInHierarchy)
			{
				gameObject.SetActive(false);
				if (callback != null)
				{
					callback();
				}
				return;
			}
			TriggerAnimation(HIDE_TRIGGER, false, () =>
			{
				gameObject.SetActive(false);
				if (callback != null)
				{
					callback();
				}
			});
		}

		/// <summary>
		/// Sets the trigger on the view's Animator (a view without one shows no animation). With
		/// delayStart the trigger waits one frame. The callback runs ANIMATION_STATE_HIDE_TIME after
		/// the trigger; while that runs the transition is registered with the UI transition state.
		/// </summary>
		public void TriggerAnimation(string animationTrigger, bool delayStart = false, Action callback = null)
		{
			if (!gameObject.activeInHierarchy)
			{
				if (callback != null)
				{
					callback();
				}
				return;
			}
			StartCoroutine(PlayAnimation(animationTrigger, delayStart, callback));
		}

		private IEnumerator PlayAnimation(string animationTrigger, bool delayStart, Action callback)
		{
			IUITransitionState transitionState = _uiTransitionState;
			if (transitionState != null)
			{
				transitionState.RegisterTransition();
				transitionState.RegisterTransitionDuration(ANIMATION_STATE_HIDE_TIME);
			}
			try
			{
				if (delayStart)
				{
					yield return null;
				}
				Animator animator = GetComponent<Animator>();
				if (animator != null)
				{
					animator.ResetTrigger(SHOW_TRIGGER);
					animator.ResetTrigger(HIDE_TRIGGER);
					animator.SetTrigger(animationTrigger);
				}
				if (callback != null)
				{
					yield return new WaitForSeconds(ANIMATION_STATE_HIDE_TIME);
					callback();
				}
			}
			finally
			{
				if (transitionState != null)
				{
					transitionState.UnregisterTransition();
				}
			}
		}

		/// <summary>
		/// Locks this view's input for delayTime seconds. Returns false (and locks nothing) while it
		/// is locked, so a second tap is dropped; an inactive view cannot run the unlock timer, so
		/// it stays unlocked and returns false.
		/// </summary>
		protected bool LockUI(float delayTime = 1.0f)
		{
			if (!gameObject.activeInHierarchy)
			{
				_isAcceptInput = true;
				return false;
			}
			if (_isAcceptInput)
			{
				_isAcceptInput = false;
				StartCoroutine(DelayUnlockUI(delayTime));
				return true;
			}
			return false;
		}

		protected void UnlockUI()
		{
			_isAcceptInput = true;
		}

		private IEnumerator DelayUnlockUI(float lockTime)
		{
			yield return new WaitForSeconds(lockTime);
			_isAcceptInput = true;
		}

		/// <summary>
		/// For StartCoroutine: runs the action after delay seconds (by default a tenth of a second,
		/// so the button's press shows first).
		/// </summary>
		protected IEnumerator DelayInvoke(Action action, float delay = 0.1f)
		{
			yield return new WaitForSeconds(delay);
			if (action != null)
			{
				action();
			}
		}
	}
}
