using System.Collections.Generic;
using Alsanor.Strange.Mediators;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Mediator of a screen view that the UI flow manages. On register it finds its screen id
	/// from the view's prefab id (uiFlow.GetScreenId), wires up, and follows the UI flow: on every
	/// UITransitionSignal it reads its view state (UIFlow.ViewState) from the new screen stack.
	/// Hidden to Visible or Background runs OnShow (show the view, then RefreshView); back to
	/// Hidden runs OnHide (play "Hide", deactivate, then the view's Remove). Visible and
	/// Background only change _viewState, which mediators read to ignore input while another
	/// screen is on top; but a screen shown while the loading screen was up (LoadingHandler),
	/// which its RefreshView keeps hidden, runs RefreshView again once it is Visible with the
	/// loading screen gone (the map and the HUDs under the home screen).
	/// </summary>
	public abstract class ManagedMediator<T> : OrientatedMediator<T> where T : class, IWireableView
	{
		protected const string UI_EVENT_CLOSE = "!Close";
		protected const string UI_EVENT_CANCEL = "!Cancel";
		protected const string UI_EVENT_CONTINUE = "!Continue";
		protected const string CMD_SHOW_COMMON_VIEW = "!ShowCommonView";
		protected const string CMD_FORCE_SHOW_RANK = "!ForceShowRank";

		[Inject]
		public ManagedViewEventSignal managedViewEvent { get; set; }

		[Inject]
		public ILocalizationService localizationService { get; set; }

		[Inject]
		public IAudioService audioService { get; set; }

		[Inject]
		public WorldMapDragSignal worldMapDragSignal { get; set; }

		[Inject]
		public IUIFlow uiFlow { get; set; }

		[Inject]
		public UITransitionSignal uiTransitionSignal { get; set; }

		[Inject]
		public IUITransitionState uiTransitionState { get; set; }

		/// <summary>
		/// The screen this view belongs to; prefixes the mediator's own events ("Pause!Quit").
		/// </summary>
		protected string _screenId;

		protected UIFlow.ViewState _viewState = UIFlow.ViewState.Hidden;

		/// <summary>
		/// The view the flow shows and hides (the container of view, or view itself).
		/// </summary>
		protected IManagedView _managedView;

		private string _prefabId;

		private bool _shownWhileLoading;

		public override void SetView(IMediatableView view)
		{
			base.SetView(view);
			_managedView = view as IManagedView;
			if (_managedView == null)
			{
				_managedView = this.view as IManagedView;
			}
			_prefabId = view != null ? view.viewId : null;
		}

		public override void OnRegister()
		{
			_screenId = uiFlow.GetScreenId(_prefabId);
			if (_managedView != null)
			{
				_managedView.uiTransitionState = uiTransitionState;
			}
			base.OnRegister();
			uiTransitionSignal.AddListener(OnUITransition);
			UpdateViewState();
		}

		public override void OnRemove()
		{
			uiTransitionSignal.RemoveListener(OnUITransition);
			base.OnRemove();
		}

		/// <summary>
		/// The screen enters the stack: the view is shown and refreshed.
		/// </summary>
		protected virtual void OnShow()
		{
			if (_managedView != null)
			{
				_managedView.Show();
			}
			RefreshView();
		}

		/// <summary>
		/// The screen leaves the stack: the view plays "Hide" and is deactivated, then Remove takes
		/// it down (its mediators go with it; the next showing makes a new view) unless the view
		/// overrides Remove to stay.
		/// </summary>
		protected virtual void OnHide()
		{
			if (_managedView != null)
			{
				_managedView.Hide(view.Remove);
			}
		}

		private void OnUITransition(string targetScreenStack)
		{
			UpdateViewState();
		}

		private void UpdateViewState()
		{
			UIFlow.ViewState state = ReadViewState();
			if (state == _viewState)
			{
				return;
			}
			UIFlow.ViewState previous = _viewState;
			_viewState = state;
			if (previous == UIFlow.ViewState.Hidden)
			{
				_shownWhileLoading = LoadingHandler.CurrentInstance != null;
				OnShow();
			}
			else if (state == UIFlow.ViewState.Hidden)
			{
				OnHide();
			}
			else if (state == UIFlow.ViewState.Visible && _shownWhileLoading && LoadingHandler.CurrentInstance == null)
			{
				_shownWhileLoading = false;
				RefreshView();
			}
		}

		/// <summary>
		/// The most visible state among the view's screen (_screenId, which a mediator may change)
		/// and every screen made from the same prefab.
		/// </summary>
		private UIFlow.ViewState ReadViewState()
		{
			UIFlow.ViewState state = string.IsNullOrEmpty(_screenId) ? UIFlow.ViewState.Hidden : uiFlow.GetViewState(_screenId);
			if (string.IsNullOrEmpty(_prefabId) || uiFlow.screens == null)
			{
				return state;
			}
			foreach (KeyValuePair<string, UIScreen> screen in uiFlow.screens)
			{
				if (screen.Value.prefabId == _prefabId)
				{
					UIFlow.ViewState screenState = uiFlow.GetViewState(screen.Key);
					if (screenState > state)
					{
						state = screenState;
					}
				}
			}
			return state;
		}
	}
}
