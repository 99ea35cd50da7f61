/*
 * Starts user and config synchronisation in parallel and waits for both callbacks. Each callback
 * checks the other's flag. The first callback to arrive only sets its own flag, and the second one
 * dispatches the finish-init signal and queues ShowHome on the main thread after 0.2. The command
 * is retained so its injected members outlive Execute while the callbacks are pending.
 */
using strange.extensions.context.api;
using Alsanor.Hex4;
using Alsanor.ThreadSafe;

namespace Alsanor.Hex4
{
	public class InitialSyncData : strange.extensions.command.impl.Command
	{
		
		[Inject]
		public SyncUserSignal syncUser {get;set;}
		
		
		[Inject]
		public SyncConfigSignal syncConfig {get;set;}
		
		
		[Inject]
		public AppContext.FinishInitContextSignal finishInitContext {get;set;}
		
		[Inject]
		public IUserDataService userDataService {get;set;}
		
		[Inject]
		public ServerCommunicationErrorSignal serverCommunicationErrorSignal {get;set;}
		
		[Inject]
		public ServerCommunicationSignal serverCommunicationSignal {get;set;}
		
		[Inject]
		public ISettings settings { get; set; }
		
		[Inject]
		public ManagedViewEventSignal managedViewEvent { get; set; }
		
		[Inject]
		public RefreshUserSignal refreshUser { get; set; }
		
		private bool syncUserSuccess;
		private bool syncConfigSuccess;
		
		
		/// <summary>
		/// Local copy of the finish signal read by both callbacks.
		/// </summary>
		private AppContext.FinishInitContextSignal finishInitContext_;
		private int initStep;
		
		public InitialSyncData()
		{
		}
		
		public override void Execute()
		{
			// Flags are reset on each Execute so a previous run cannot count as a completed sync.
			syncUserSuccess = false;
			syncConfigSuccess = false;
			initStep = 0;
			
			
			finishInitContext_ = finishInitContext;
			
			// Without Retain, the command could be released and its members cleared before the
			// asynchronous callbacks run.
			Retain();	//keep injection alive
			
			// Example: if config finishes first, syncConfigSuccess becomes true; when this
			// callback runs next, it sees that flag and completes initialization.
			this.syncUser.Dispatch (2f, () => 
			{
				if(!this.syncConfigSuccess)
				{
					syncUserSuccess = true;
				}
				else
				{
					finishInitContext_.Dispatch();
					Loom.QueueOnMainThread(ShowHome, 0.2f);
				}
			});
			
			this.syncConfig.Dispatch(2f, () => 
			{
				if(!this.syncUserSuccess)
				{
					syncConfigSuccess = true;
				}
				else
				{
					finishInitContext_.Dispatch();
					Loom.QueueOnMainThread(ShowHome, 0.2f);
				}
			});
			
			
		}
		
		/// <summary>
		/// Outside the editor, it requests a user refresh and then shows the map loading view; in
		/// the editor it does nothing.
		/// </summary>
		private void ShowHome()
		{
			if (!EditorLoader.isActive)
			{
				refreshUser.Dispatch(new ReturnValue<bool>());
				managedViewEvent.Dispatch("!LoadingMap");
			}
		}
	}
}
