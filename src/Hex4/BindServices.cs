/*
 * Finds the one scene object tagged "Services", takes its service components, and binds each one
 * into the injector under its interface as a fixed value. Execute first runs Init, which sets the
 * shared _services object that GetService reads. Each Bind method then fetches its component,
 * asserts that it is present, and binds it. Several also give the service signal instances
 * resolved from the injector, so the service and the commands listening on those signals use the
 * same objects. Only the achievements, social identity, localization, audio and Pitaya services
 * are bound cross-context; the rest are visible only in this context.
 */
using UnityEngine;
using Pitaya;
using Pitaya.Services;

namespace Alsanor.Hex4
{
	public class BindServices : strange.extensions.command.impl.Command 
	{
		public BindServices ()
		{
		}
		
		public override void Execute()
		{			
			// Init must run before any Bind method, because GetService returns null while
			// _services is unset.
			Init();

			BindPitayaService();
			BindUpdateService();
			BindLifeCycleService();
			BindDeviceOrientationService();
			BindTrackingService();
			BindSbsCoreService();
			BindConfigService();
			BindUserService();
			BindCommandBucketService();
			BindLocalizationService();
			BindFacebookService();
			BindNotificationService();
			BindImageCachingService();
			BindPaymentService();
			BindAudioService();
			BindSocialIdentityService();
			BindAchievementsService ();
		}
		
		/// <summary>
		/// Scene object whose components supply every service; it stays null if Init did not find
		/// exactly one tagged object.
		/// </summary>
		private GameObject _services;
		private void Init() 
		{	
			GameObject[] sgos = GameObject.FindGameObjectsWithTag("Services");
			// Requires exactly one tagged object. With zero or several matches, _services is left
			// null and every later GetService call returns null.
			if(Log.AssertFatal (sgos.Length == 1, "Could not find game object Services", string.Empty))
			{
				_services = sgos[0];
			}
		}

		private void BindAchievementsService ()
		{
			IAchievementsService service = GetService<AchievementsService>();
			if(Log.Assert(service != null, "Could not bind AchievementsService")) 
			{
				// Cross-context binding lets other contexts inject the same achievements service
				// instance.
				injectionBinder.Bind<IAchievementsService>().ToValue(service).CrossContext();
			}
		}
		
		private void BindUpdateService()
		{
			ITickService service = GetService<TickService>();
			if(Log.AssertFatal(service != null, "Could not bind TickService")) 
			{
				injectionBinder.Bind<ITickService>().ToValue(service);
				// The service is handed the injector's FrameUpdateSignal instance. Because that
				// signal is bound as a cross-context singleton, listeners in any joined context
				// receive the ticks the service dispatches.
				service.frameUpdateSignal = injectionBinder.GetInstance<FrameUpdateSignal>();
				Log.Info ("INIT : BOUND TICK SERVICE");
			}
		}

		private void BindLifeCycleService()
		{
			ILifeCycleService service = GetService<LifeCycleService>();
			if(Log.AssertFatal(service != null, "Could not bind LifeCycleService")) 
			{
				injectionBinder.Bind<ILifeCycleService>().ToValue(service);
				
				// Both lifecycle signals come from the injector, so commands mapped to them run
				// when the service dispatches them.
				service.awakeFromBackgroundSignal = injectionBinder.GetInstance<AwakeFromBackgroundSignal>();
				service.goToBackgroundSignal = injectionBinder.GetInstance<GoToBackgroundSignal>();
				
				Log.Info ("INIT : BOUND LIFE CYCLE SERVICE");
			}
		}
		
		/// <summary>
		/// Does nothing; the orientation service is neither looked up nor bound.
		/// </summary>
		private void BindDeviceOrientationService()
		{
		}
		
		private void BindTrackingService()
		{
			ITrackingService service = GetService<TrackingService>();
			if(Log.Assert(service != null, "Could not bind TrackingService")) 
			{
				injectionBinder.Bind<ITrackingService>().ToValue(service);
				service.gatherAppTrackingData = injectionBinder.GetInstance<GatherAppTrackingDataSignal>();
				Log.Info ("INIT : BOUND TRACKING SERVICE");
			}
		}

		private void BindFacebookService()
		{
			IFacebookService service = GetService<FacebookService>();
			if(Log.Assert(service != null, "Could not bind FacebookService"))
			{
				injectionBinder.Bind<IFacebookService>().ToValue(service);
				Log.Info ("INIT : BOUND FACEBOOK SERVICE");
			}
		}

		private void BindImageCachingService()
		{
			IImageCachingService service = GetService<ImageCachingService>();
			if(Log.Assert(service != null, "Could not bind imageCachingService"))
			{
				injectionBinder.Bind<IImageCachingService>().ToValue(service);
				Log.Info ("INIT : BOUND IMAGE CACHING SERVICE SERVICE");
			}
		}

		private void BindSbsCoreService()
		{
			ISbsCoreService service = GetService<SbsCoreService>();
			if(Log.AssertFatal(service != null, "Could not bind SbsCoreService")) 
			{
				injectionBinder.Bind<ISbsCoreService>().ToValue(service);
				// The sync and login signals are resolved from the injector so the core service
				// dispatches the same instances that commands are bound to.
				service.syncUser = injectionBinder.GetInstance<SyncUserSignal>();
				service.fbLoginOKSignal = injectionBinder.GetInstance<FBLoginOKSignal>();
				
				Log.Info ("INIT : BOUND SBS CORE SERVICE");
			}
		}
		
		private void BindSocialIdentityService()
		{
			ISocialIdentityService service = GetService<SocialIdentityService>();
			if(Log.Assert(service != null, "Could not bind SocialIdentityService")) 
			{
				// Bound cross-context, then handed its two signals. Binding does not depend on the
				// signals, so this order has no effect on the binding.
				injectionBinder.Bind<ISocialIdentityService>().ToValue(service).CrossContext();
				
				service.resolveIdentityConflict = injectionBinder.GetInstance<ResolveIdentityConflictSignal>();
				service.socialIDLoginStatusChanged = injectionBinder.GetInstance<SocialIDLoginStatusChangedSignal>();
			}
		}
		
		private void BindConfigService()
		{
			IConfigService service = GetService<ConfigService>();
			if(Log.AssertFatal(service != null, "Could not bind ConfigService")) 
			{
				injectionBinder.Bind<IConfigService>().ToValue(service);
				Log.Info ("INIT : BOUND CONFIG SERVICE");
			}
		}
		
		private void BindUserService()
		{
			IUserDataService service = GetService<UserDataService>();
			if(Log.AssertFatal(service != null, "Could not bind UserDataService")) 
			{
				injectionBinder.Bind<IUserDataService>().ToValue(service);
								
				// The user data service dispatches this injector-resolved signal to request a user
				// refresh.
				service.refreshUserSignal = injectionBinder.GetInstance<RefreshUserSignal>();
								
				Log.Info ("INIT : BOUND USER DATA SERVICE");
			}
		}

		private void BindCommandBucketService()
		{
			ICommandBucketService service = GetService<CommandBucketService>();
			if(Log.AssertFatal(service != null, "Could not bind CommandBucketService")) 
			{
				injectionBinder.Bind<ICommandBucketService>().ToValue(service);
				Log.Info ("INIT : BOUND COMMAND BUCKET SERVICE");
			}
		}


		private void BindLocalizationService()
		{
			ILocalizationService service = GetService<LocalizationService>();
			if(Log.AssertFatal(service != null, "Could not bind LocalizationService"))
			{
				// Cross-context, so other contexts share this localization service.
				injectionBinder.Bind<ILocalizationService>().ToValue(service).CrossContext();
				Log.Info ("INIT : BOUND LOCALIZATION SERVICE");
			}
		}
		
		private void BindNotificationService()
		{
			INotificationService service = GetService<NotificationService>();

			if(Log.AssertFatal(service != null, "Could not bind NotificationService"))
			{
				injectionBinder.Bind<INotificationService>().ToValue(service);
				// Only this service has its [Inject] members filled here; the other services are
				// bound as values without being injected by this command.
				injectionBinder.injector.Inject(service);
				Log.Info ("INIT : BOUND NOTIFICATION SERVICE");
			}
		}
		
		private void BindPaymentService()
		{
			IPaymentService service = GetService<PaymentService>();
			if(Log.Assert(service != null, "Could not bind Payment Service")) 
			{
				injectionBinder.Bind<IPaymentService>().ToValue(service);
				
				service.paymentServiceStatusChangedSignal = injectionBinder.GetInstance<PaymentServiceStatusChangedSignal>();
				service.purchaseFinishedSignal = injectionBinder.GetInstance<PurchaseFinishedSignal>();
				service.trackPaymentSignal = injectionBinder.GetInstance<TrackPaymentSignal>();
				
				Log.Info ("INIT : BOUND PAYMENT SERVICE");
			}
		}

		private void BindAudioService()
		{
			IAudioService service = GetService<AudioService>();
			if(Log.Assert(service != null, "Could not bind AudioService"))
			{
				// The two button classes hold the audio service in static fields, which are set
				// here so buttons can play sounds without injection.
				DefaultButton.audioService = service;
				DefaultButton_Bigger.audioService = service;

				injectionBinder.Bind<IAudioService>().ToValue(service).CrossContext();
				Log.Info ("INIT : BOUND AUDIO SERVICE");
			}
		}

		private void BindPitayaService()
		{
			// Pitaya is bound cross-context and handed both server communication signals, which
			// other commands such as InitialSyncData also inject.
			Pitaya.Services.IPitayaService service = GetService<Pitaya.Services.PitayaService>();
			if(Log.Assert(service != null, "Could not bind PitayaService"))
			{
				injectionBinder.Bind<Pitaya.Services.IPitayaService>().ToValue(service).CrossContext();

				service.serverCommunicationErrorSignal = injectionBinder.GetInstance<ServerCommunicationErrorSignal>();
				service.serverCommunicationSignal = injectionBinder.GetInstance<ServerCommunicationSignal>();
				Log.Info ("INIT : BOUND PITAYA SERVICE");			
			}
		}

		/// <summary>
		/// Returns the T component on the services object, or null when _services is unset. A
		/// missing component is logged by the assert but still returned as null, so each caller
		/// performs its own null check.
		/// </summary>
		private T GetService<T>() where T : MonoBehaviour
		{
			if(Log.Assert(_services != null, "No services game object set")) 
			{
				T service = _services.GetComponent<T>();
				Log.Assert(service != null, "Service component is null");
				return service;

			}
			return null;
		}
	}
}
