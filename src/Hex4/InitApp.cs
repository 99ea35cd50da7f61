/*
 * Runs the app start sequence. It tracks the loading funnel, records the start time, refreshes
 * from config, requests product info for the priced products, and mediates the context view and
 * managed UI views before updating the UI. In the editor it also opens the level list, and it then
 * tells the view that the app started if it implements IAppView. It logs the login and the end of
 * loading, and finally shows the update view when config enforces an update.
 */
using strange.extensions.context.api;
using Alsanor.Strange.Mediators;
using Alsanor.Hex4;
using Alsanor.ThreadSafe;

namespace Alsanor.Hex4
{
	public class InitApp : strange.extensions.command.impl.Command
	{
		[Inject]
		public ITimeTicker timeTicker { get; set; }

		[Inject]
		public IContextView view { get; set; }

		[Inject]
		public RefreshFromConfigSignal refreshFromConfig { get; set; }

		[Inject]
		public MediateViewSignal mediateView { get; set; }

		[Inject]
		public InitManagedViewsSignal initManagedViews { get; set; }

		[Inject]
		public ManagedViewEventSignal managedViewEvent { get; set; }

		[Inject]
		public UpdateAppUISignal updateAppUI { get; set; }

		[Inject]
		public IPaymentService paymentService { get; set; }

		[Inject]
		public IPricing pricing { get; set; }

		[Inject]
		public TrackFunnelSignal trackFunnel { get; set; }

		[Inject]
		public TrackSignal track { get; set; }

		[Inject]
		public IConfigService configs { get; set; }

		[Inject]
		public ISettings settings { get; set; }

		[Inject]
		public IUser user { get; set; }

		[Inject]
		public SaveUserSignal saveUser { get; set; }

		public InitApp()
		{
		}
			
		public override void Execute()
		{
			trackFunnel.Dispatch(TrackingFuelType.Action, TrackingFunnelId.start_loading_ui.ToString());

			Log.Info ("INIT APP ...");

			// Epoch start time kept on the ticker, which OnFrameUpdate then advances each frame.
			timeTicker.startTime = ThreadSafe.Time.EpochTime();

			refreshFromConfig.Dispatch();
			paymentService.RequestProductInfo(pricing.products);

			mediateView.Dispatch(view);
			initManagedViews.Dispatch(ViewUtilitites.GetUIRootViews());
			updateAppUI.Dispatch();

			// In editor mode, loading cleanup runs and the level list view is shown.
			if (EditorLoader.isActive)
			{
				OnEdit();
			}

			// Views that do not implement IAppView are skipped silently.
			var appView = view as IAppView;
			if (appView != null)
			{
				appView.AppStarted();
			}

			track.Dispatch(TrackingCallId.AppLogins);

			trackFunnel.Dispatch(TrackingFuelType.Complete, TrackingFunnelId.end_loading.ToString());

			Log.Info ("INIT APP DONE.");

			// Checked last, so the update view is requested after initialization has finished and
			// been tracked.
			if (configs.enforceUpdate)
			{
				managedViewEvent.Dispatch("!ShowUpdate");
			}
		}
			
		private void OnEdit()
		{
			LoadingHandler.CurrentInstance.CleanUp();
			managedViewEvent.Dispatch("!ShowLevelList");
		}
	}
}
