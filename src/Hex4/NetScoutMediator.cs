/*
 * Shows network status and coordinates saving of user data, but only when Language.IsJapanese;
 * otherwise registration and removal wire nothing. commCount goes up on each
 * ServerCommunication(false) and down on each ServerCommunication(true). While it is positive, the
 * wait screen shows, world map drag is off, and save requests only set needSave until
 * ServerCommunicationOver replays them. Errors queue their retry actions, and OnRetry replays them
 * when the view reports a retry. Every save writes to disk, and it syncs to the network only if
 * some request in the batch was not local.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Foundation.Json;
using Alsanor.Strange.Mediators;
using Alsanor.Utils;
using Alsanor.Services.SBS;

// Pitaya Package
using Pitaya.Services;

namespace Alsanor.Hex4
{
	public class NetScoutMediator : Mediator<INetScoutView>
	{
		private const float MIN_SHOW_TIME = 1.2f;

		[Inject]
		public ILocalizationService localizationService { get; set; }


		[Inject]
		public IUser user{ get; set; }

		[Inject]
		public ServerCommunicationErrorSignal serverCommunicationErrorSignal{ get; set; }

		[Inject]
		public ServerCommunicationSignal serverCommunicationSignal{ get; set; }

		[Inject]
		public ForceWorldMapDragSignal worldMapDragSignal{ get; set; }

		[Inject]
		public IUserDataService userDataService{ get; set; }

		[Inject]
		public SaveUserSignal saveUser{ get; set; }

		[Inject]
		public FBLoginOKSignal fbLoginOKSignal{ get; set; }

		[Inject]
		public IPitayaService pitaya { get; set; }

		[Inject]
		public IFacebookService facebookService { get; set; }

		private Action saveRetry;
		// communicate with server
		private List<Action> retryList = new List<Action>();
		/// <summary>
		/// False between scheduling a save and running it, so repeated requests in that window
		/// merge into one.
		/// </summary>
		private bool saveOver = true;
		/// <summary>
		/// Starts true and is ANDed with every request, so one network request in a batch makes the
		/// whole batch sync to the network.
		/// </summary>
		private bool localOnly = true;
		private int commCount;
		/// <summary>
		/// Time the wait screen first appeared; 0 means no wait is being timed.
		/// </summary>
		private float lastShowTime;
		private bool needSave;
		private bool needRestart;

		public override void OnRegister()
		{
			if (!Language.IsJapanese)
				return;

			serverCommunicationErrorSignal.AddListener(ServerCommunicationError);
			serverCommunicationSignal.AddListener(ServerCommunication);
			saveUser.AddListener(OnSave);
			fbLoginOKSignal.AddListener(OnFBLoginOKSignal);
			view.onRetry += OnRetry;
			view.onRestart += OnRestart;

			base.OnRegister();
		}

		public override void OnRemove()
		{
			if (!Language.IsJapanese)
				return;

			serverCommunicationErrorSignal.RemoveListener(ServerCommunicationError);
			serverCommunicationSignal.RemoveListener(ServerCommunication);
			saveUser.RemoveListener(OnSave);
			fbLoginOKSignal.RemoveListener(OnFBLoginOKSignal);
			view.onRetry -= OnRetry;
			view.onRestart -= OnRestart;

			base.OnRemove();
		}

		// communication

		void OnSave(bool isLocal = false)
		{
			// A call with no argument counts as a network save, e.g. OnSave(true) and then
			// OnSave() leave localOnly false.
			localOnly &= isLocal;
			if (commCount > 0) {
				// While communication is pending the save is only flagged, and
				// ServerCommunicationOver calls OnSave again once commCount reaches zero.
				needSave = true;
				return;
			}
			if (!saveOver)
				return;
			saveOver = false;

			// The 0.2 s main-thread delay lets a burst of requests collapse into one sync.
			Loom.QueueOnMainThread(() => { 
				SyncSaveData(); 
			}, 0.2f);
		}

		void SyncSaveData()
		{
			userDataService.WriteToDisk(user.ExportLocal());
			if(!localOnly) 
			{
				userDataService.SynchronizeWithNetwork(user.ExportToNetwork(), SaveCallback);
			}
			// The flags are reset right after the writes are issued, without waiting for
			// SaveCallback, so a new save can start before the network answers.
			localOnly = true;
			saveOver = true;
			needSave = false;
		}

		void SaveCallback(bool success)
		{
			// The success flag is not used; only a pending restart is acted on.
			if(needRestart)
			{
				OnRestart();
			}
		}

		void OnRetry()
		{
			// The list is swapped before replaying, so retries that fail again append to the new
			// list instead of the one being enumerated.
			List<Action> tRetryList = retryList;
			retryList = new List<Action>();
			foreach (Action retry in tRetryList)
			{
				if (retry != null) {
					// Each replayed retry lowers commCount, never below zero.
					commCount = commCount >= 1 ? commCount - 1 : 0;
					retry();
				}
			}

			if (saveRetry != null) {
				saveRetry();
				saveRetry = null;
			}
		}

		void OnFBLoginOKSignal()
		{
		
		}

		void OnRestart()
		{
			needRestart = false;
			Loom.QueueOnMainThread(() => { 
				Application.Quit();
			});
		}

		// error: kick off / server error  
		
		void ServerCommunicationError(Action retryAction, string status)
		{
			// Status 1001 shows the kick-out screen and 10001 the maintenance screen, and neither
			// keeps the retry action. Any other status queues a non-null retry and shows the
			// network error.
			if (status == "1001") {
				view.ShowKickOut();
			}else if( status == "10001"){
				view.ShowMaintain();
			}else{
				if (retryAction != null) {
					retryList.Add(retryAction);
				}
				view.ShowNetError(GetErrorMessage(status));
			}
		}
		
		string GetErrorMessage(string status)
		{
			string networkError = localizationService.GetText ("network_connect_fail");
			string deviceId = Authentication.GetUserContext().user_id;
			// The result is just the localized network_connect_fail text; status does not appear
			// in it.
			return string.Format("{0}", networkError);
		}
		
		void ServerCommunication(bool success)
		{
			if (success) {
				commCount = commCount >= 1 ? commCount - 1 : 0;
			} else {
				commCount++;

				// Only the first failure while no wait is being timed stamps the time, which later
				// keeps the wait screen up for at least MIN_SHOW_TIME.
				if (commCount == 1 && lastShowTime < 0.1f) {
					lastShowTime = Time.time;
				}

				pitaya.isOnCommunication = true;
			}
				
			if (commCount > 0)  {
				// disable world map drag
				worldMapDragSignal.Dispatch(false, "NetScout");
				view.ShowWait();
			} else {
				// For example, shown at 10.0 s and finished at 10.5 s: 0.5 is not over 1.2, so
				// hiding is queued 1.2 - 10.5 + 10.0 = 0.7 s later.
				if(Time.time - lastShowTime > MIN_SHOW_TIME) {
					ServerCommunicationOver();
				}else{
					Loom.QueueOnMainThread(ServerCommunicationOver, MIN_SHOW_TIME-Time.time+lastShowTime);
				}
			}
		}
		
		void ServerCommunicationOver()
		{
			// Rechecked because new failures may arrive during the queued delay.
			if (commCount > 0) {
				return;
			}

			pitaya.isOnCommunication = false;

			lastShowTime = 0.0f;
			// resume world map drag
			worldMapDragSignal.Dispatch(true, "NetScout");
			view.HideAll();
			if(needSave)
			{
				// Replays a save that was deferred while communication was pending.
				OnSave();
			}
		}

		void SyncUserStars(Action callback)
		{
			int count = user.levelStars.Count;
			// Reads the last entries of levelStars and levelScores, so both lists must be
			// non-empty.
			int lastTopRank = user.levelStars[user.levelStars.Count - 1];
			int lastTopRankScore = user.levelScores[user.levelScores.Count - 1];
			List<int> levelStars = user.levelStars; 

			int totalStar=0;
			foreach (int star in levelStars)
			{
				totalStar += star;
			}

			// When no name is set, a localized default is stored on the user before syncing.
			if (string.IsNullOrEmpty(user.userName))
			{
				user.userName = localizationService.GetText("common_new_defaultname");
			}
			
			pitaya.syncPlayerData(user.userName, user.avatar, totalStar, levelStars.Count, count, lastTopRank, lastTopRankScore, user.recieve_heart,
			                    (json)=> {
										if(callback != null){
											callback();
										}
			                     	}, true);
		}

	}
}
