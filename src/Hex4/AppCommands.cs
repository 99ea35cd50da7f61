using System;
using Alsanor.Utils;
using UnityEngine;
using UnityEngine.SceneManagement;
using Alsanor.Lambda.Control.Monad;
using Alsanor.Services.Identity;
using Alsanor.Services.SBS;
using Alsanor.Hex4.Services;
using strange.extensions.command.impl;
using Alsanor.Foundation.Json;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Loads local user data, then applies one-time initial grants and audio preferences.
	/// </summary>
	public class InitUser : Command
	{

		#region Dependencies

		[Inject]
		public IUser user { get; set; }
		[Inject]
		public IUserDataService userDataService { get; set; }
		[Inject]
		public ISettings settings { get; set; }
		[Inject]
		public IPricing pricing { get; set; }
		[Inject]
		public SubtractLifeSignal subtractLife { get; set; }
		[Inject]
		public IAudioService audioService { get; set; }
		[Inject]
		public IEnergy energy { get; set; }
		[Inject]
		public Pitaya.Services.IPitayaService pitaya { get; set; }
		[Inject]
		public IActivityConfig activity { get; set; }
		#endregion

		public InitUser() {}

		public override void Execute()
		{
			// 1. create or load user data
			JSONNode savedData = null;
			try
			{
				// On failure, savedData stays null and the data error flag blocks later server
				// loading.
				savedData = userDataService.LoadFromDisk();
			}
			catch (Exception e)
			{		
				Log.Error("INIT USER : Load from disk failed", e.Message);
				SBS.ClearRequestCache();
				// when loading data failed, we don't load them from server
				// because when connected to server, the data in server will
				// overrides the data in client, that would cause payment lose,
				// etc.
				Pitaya.PitayaUtils.DataError = true;
			}
			if (savedData == null)
			{
				// A missing save with no load error also clears the request cache. After a load
				// error the cache was already cleared above.
				if(Pitaya.PitayaUtils.DataError == false)
					SBS.ClearRequestCache();
			}

			// 2. update user instance
			if (savedData != null)
			{
				try
				{
					// Refill checks run only after a successful local update. If either throws,
					// the exception is logged and init continues.
					user.UpdateLocal(savedData);

					// check if lives are refilled already
					// before we have synched data from server or any other potential service
					if(settings.useEnergySystem){
						CheckRefilledEnergy();
					}else{
						CheckRefilledLives();
					}
				}
				catch (Exception e)
				{
					Log.Info("INIT USER : savedData = " + JSON.Serialize(savedData));
					Log.Error("INIT USER : Local user data corrupted", e.Message);
				}
			}
			else
			{
				// set default values
				user.lives = settings.maxLives;
				user.energy = settings.maxEnergy;
			}
			// We need to double-check if initial "extra" bits like currency, energy, etc. shall be applied
			// this used to happen before InitUser was called. that's why it had to be split into its own command
			
			// check if hard currencies have been issued for the first time (FTUE)
			bool hasReceivedInitialCurrency = user.hasReceivedInitialCurrency;
			if (!hasReceivedInitialCurrency)
			{
				// add hard currency defaults
				if (pricing.initialAmountCurrency > 0)
				{
					// The grant is synced with its reason "InitUser".
					pitaya.syncEcnomicLaw(user.HandleCurrency(pricing.initialAmountCurrency, false), "InitUser", null);
				}
				// The flag is set even when the configured amount is 0, so no grant is given
				// later.
				user.hasReceivedInitialCurrency = true;
			}

			bool hasReceivedInitialExtraEnergy = user.hasReceivedInitialExtraEnergy;
			if(!hasReceivedInitialExtraEnergy){
				// Added on top of the current energy and not capped here.
				user.energy = user.energy + settings.initialExtraEnergy;
				user.hasReceivedInitialExtraEnergy = true;	
			}

			audioService.SetUserPreferences(user.hasMusic, user.hasSound);
		}

		/// <summary>
		/// Subtracts a life if a match was left unfinished before the next life would refill. For
		/// example, with max 5, lives 3 and interval 1800, the expected time is nextLiveAt + 3600.
		/// </summary>
		private void CheckRefilledLives()
		{
			if (user.lastMatchAt > 0 && user.lives > 0)
			{
				// has user played (again) already?
				// compensate lives according to time difference since last play
				int subLives = settings.maxLives - user.lives;
				int nextLiveExpected;
				
				// no sublives -> nextLive is in the past, therefor add UpdateLiveInterval
				if (subLives == 0)
				{
					nextLiveExpected = user.lastMatchAt + settings.lifeUpdateInterval;
				}
				// else use the stored nextLive time
				else
				{
					// next live is 
					// - already user.nextLiveAt after game was closed + 
					// - extraLives*UpdateLiveInterval for all the other needed lives
					nextLiveExpected = user.nextLiveAt + (subLives * settings.lifeUpdateInterval);
				}
				
				if (nextLiveExpected > Alsanor.ThreadSafe.Time.EpochTime())
				{
					// The life is removed relative to the last match time, and the result is saved
					// at once.
					subtractLife.Dispatch(user.lastMatchAt);
					userDataService.WriteToDisk(user.ExportLocal());
				}
			}
			
			// in any case, reset match timestamp, now so that we won't end up in a loop!
			user.lastMatchAt = 0;
		}

		private void CheckRefilledEnergy(){
			if(user.lastMatchAt > 0 && user.energy > 0)
			{
				int subEnergy = energy.maxEnergy - user.energy;
				int nextEnergyExpected;
				// The activity recharge time replaces the normal one while that activity is on.
				int energyRechargeTime = activity.energyRecharge ? settings.energyRechargeTimeSecondsAct : settings.energyRechargeTimeSeconds;

				if(subEnergy == 0){
					nextEnergyExpected = user.lastMatchAt + energyRechargeTime;
				}else{
					// Uses the same nextLiveAt stamp that the lives check uses.
					nextEnergyExpected = user.nextLiveAt + (subEnergy * energyRechargeTime);
				}

				if(nextEnergyExpected > Alsanor.ThreadSafe.Time.EpochTime()){
					// Energy is always lowered by exactly one here.
					user.energy -= 1;
					userDataService.WriteToDisk(user.ExportLocal());
				}
			}
			user.lastMatchAt = 0;
		}


	}

	/// <summary>
	/// Applies newer server data if there is any, saves it locally and reports whether anything
	/// changed.
	/// </summary>
	public class RefreshUser : Command
	{
		[Inject]
		public ReturnValue<bool> updatedData { get; set; }
		
		[Inject]
		public IUser user { get; set; }
		
		[Inject]
		public IUserDataService userDataService { get; set; }

		[Inject]
		public ILevelList levelList { get; set; }

		public override void Execute()
		{
			updatedData.value = false;

			if (userDataService.state == ServiceState.NewDataAvailable && userDataService.data != null)
			{
				Log.Info("APP : READ NEW USER DATA FROM SERVICES");
				user.UpdateNetwork (userDataService.data);
				user.EnsureStars (levelList);
				
				userDataService.WriteToDisk(user.ExportLocal());
				// Reset to Idle so the same data is not applied again.
				userDataService.state = ServiceState.Idle;
				
				updatedData.value = true;
			}
			else
			{
				Log.Info("APP : NO NEW USER DATA AVAILABLE");			
			}
		}
	}
	
	//According to SBS we have to handle "Identity Conflict" during "startSessionAsync" callback
	//The conflict ornly exists when a 200 user switch their account while being offline
	public class ResolveIdentityConflict : Command 
	{
		[Inject]
		public IdentityConflict identityConflict { get; set; }

		[Inject]
		public ManagedViewEventSignal managedViewEvent { get; set; }

		[Inject]
		public SyncUserSignal syncUser { get; set; }

		[Inject]
		public ISocialIdentityService socialIdentityService { get; set; }

		[Inject]
		public IUIState uiState { get; set; }


		public override void Execute ()
		{
			// The conflict is stored in UI state before the fetch, so views can read it.
			uiState.identityConflictState.identityConflict = identityConflict;
			string newState = uiState.identityConflictState.identityConflict.NewStateId.ValueOr (string.Empty);
			// With no new state id, nothing is fetched.
			if (newState != string.Empty) {
				socialIdentityService.FetchIdConflictData(newState);
			}
		}
	}

	public class SaveUser : Command
	{
		[Inject]
		public bool localOnly { get; set; }
		
		[Inject]
		public IUser user { get; set; }
		
		[Inject]
		public IUserDataService userDataService { get; set; }
		
		[Inject]
		public RefreshUserSignal refreshUserData { get; set; }
		
		public override void Execute()
		{
            // For Japanese, this returns without writing to disk or the network.
            if (Utils.Language.IsJapanese)
            {
                return;
            }
            userDataService.WriteToDisk(user.ExportLocal());
			
			if (!localOnly)
			{
				((IKeyValueStore)userDataService).SynchronizeWithNetwork(user.ExportToNetwork(), null);
			}
		}
	}

	public class CheckLevelsForSanity : Command
	{
		[Inject]
		public ILevelList levels { get; set; }

		[Inject]
		public IGameConfig gameConfig { get; set; }
		
		public override void Execute()
		{
			for (int i = 0, max = levels.levels.Count; i < max; ++i)
			{	
				ILevel level = levels.levels[i];
				// Errors are caught per level, so one bad level does not stop checks on the rest.
				try
				{
					CheckBoss(level, i);
					CheckSpawningSet(level, i);
				}
				catch(Exception ex)
				{
					Log.Info ("CHECK LEVELS FAILED FOR " + level.name + " (" + level.id + "), EXCEPTION = " + ex.Message);
				}
			}
		}

		private void CheckBoss(ILevel level, int number)
		{
			var boss = level.bossName;
			
			// An empty name or "0" means no boss. An unknown boss falls back to the first
			// configured one, if there is any.
			if (!string.IsNullOrEmpty(boss) && boss != "0" && gameConfig.GetBoss(boss) == null)
			{
				Warn(number, "The boss " + boss + " isn't present in the game.json. Using default value.");
				if(gameConfig.bosses.Count > 0){
					level.bossName = gameConfig.bosses[0].name;
				}
			}
		}

		private void CheckSpawningSet(ILevel level, int number)
		{
			var spawningSetName = level.spawningSetName;

			// An unknown spawning set falls back to the first available one, if there is any.
			if(gameConfig.GetSpawiningSet(spawningSetName) == null)
			{
				Warn(number, "The spawning set " + spawningSetName + " isn't present in the game.json. Using default value.");
				if(gameConfig.availableSpawningSets.Count > 0){
					level.spawningSetName = gameConfig.availableSpawningSets[0];
				}
			}
		}

		private void Warn (int num, string msg)
		{
			Log.Error ("Level " + num + " is invalid. " + msg, string.Empty);
		}
	}
}
