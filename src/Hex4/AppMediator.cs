using Alsanor.Strange.Mediators;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Mediates the app's root view. When the root is mediated (InitApp, StartHeadlessApp) it
	/// passes the root's own sub views on to the context (the background, the uGUI animation
	/// layer, the gacha debug panel) and puts the app's tutorial overlay on the NGUI root. While
	/// the app runs it saves the player each time the app goes to the background (the
	/// notification service schedules the reminders then).
	/// </summary>
	public class AppMediator : Mediator<IAppView>
	{
		[Inject]
		public GoToBackgroundSignal goToBackground { get; set; }

		[Inject]
		public SaveUserSignal saveUser { get; set; }

		private IMediatableView _commonTutorialView;

		public override void OnRegister()
		{
			base.OnRegister();

			Mediate(view.backgroundView);
			Mediate(view.uiAnimation_ugui);
			Mediate(view.gachaDebugView);
			CreateCommonTutorialView();

			goToBackground.AddListener(OnGoToBackground);
			Log.Info("APP : ROOT VIEW MEDIATED");
		}

		public override void OnRemove()
		{
			goToBackground.RemoveListener(OnGoToBackground);
			if (_commonTutorialView != null)
			{
				_commonTutorialView.Remove();
				_commonTutorialView = null;
			}
			base.OnRemove();
		}

		/// <summary>
		/// Only where the scene has an NGUI root (the headless app has none).
		/// </summary>
		private void CreateCommonTutorialView()
		{
			IMediatableView ngui = ViewUtilitites.GetUIRootView(UIScreenTypeId.NGUI);
			if (ngui == null)
			{
				return;
			}
			_commonTutorialView = ngui.CreateSubView(PrefabAssetPath.COMMON_TUTORIAL_UI_VIEW);
			Mediate(_commonTutorialView);
		}

		private void OnGoToBackground()
		{
			saveUser.Dispatch(false);
		}
	}
}
