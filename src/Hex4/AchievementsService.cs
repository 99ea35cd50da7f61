/*
 * Keeps a saved map from achievement id to whether the social platform has confirmed its unlock,
 * plus an ad-spin counter. Awake loads the file and OnEnable subscribes to the sibling
 * SocialIdentityService. Unlock saves an id as pending and reports it only while logged in, and
 * the report callback saves the outcome. Each login-status change while logged in starts a
 * coroutine that re-sends every pending id, one every DELAY_BETWEEN_UNLOCKS seconds.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System.Collections.Generic;
using System;
using System.IO;
using Alsanor.Utils;
using Alsanor.ThreadSafe;

namespace Alsanor.Hex4
{
	[RequireComponent(typeof(SocialIdentityService))]
	public class AchievementsService : MonoBehaviour, IAchievementsService
	{
		/* PersistentData Keys */
		private const string PERSISTENT_DATA_FILENAME = "achievementsPersistentData";

		private const float DELAY_BETWEEN_UNLOCKS = 5.0f;

		private PersistentData<Data> _persistentData;

		private SocialIdentityService _socialIdenityService;

		private readonly object _persistentDataLock = new object();

		private class Data
		{
			/// <summary>
			/// False means recorded but not yet confirmed by the platform; true means the report
			/// succeeded.
			/// </summary>
			public Dictionary<string, bool> unlockedAchievements { get; set; }
			public int amountAdSpins { get;set;}

			public Data()
			{
				unlockedAchievements = new Dictionary<string, bool>();
			}
		}


		public int amountAdSpins
		{
			// Returns -1 until InitPersistentData has created the store.
			get { return _persistentData == null ? -1 : _persistentData.data.amountAdSpins; }
			set
			{
				if(_persistentData != null)
				{
					// The setter replaces the stored count: setting 3 when the count is 2 stores 3.
					_persistentData.data.amountAdSpins = value;
				}
			}
		}

		private void Awake ()
		{
			InitPersistentData();
		}

		private void InitPersistentData()
		{
            Unity3D.Init();
            var fileName = Path.Combine(Unity3D.Paths.PersistentDataPath, PERSISTENT_DATA_FILENAME);

			lock (_persistentDataLock)
			{
				_persistentData = new PersistentData<Data>(fileName);
				_persistentData.Load();
			}
		}

		private void OnEnable ()
		{
			InitSocialIdService ();
		}

		private void InitSocialIdService ()
		{
			_socialIdenityService = GetComponent<SocialIdentityService>();
			if (_socialIdenityService != null)
			{
				_socialIdenityService.loginStatusChanged += OnSocialIDLoginStatusChanged;
			}
		}

		public void Unlock(string id)
		{
			// Only ids already stored as true are skipped. An id stored as false, whether pending
			// or failed, is reported again, which is how the retry coroutine re-sends it.
			if (!(_persistentData.data.unlockedAchievements.ContainsKey(id) && _persistentData.data.unlockedAchievements[id]))
			{
				Log.InfoFormat("ACHIEVEMENTS SERVICE : ADDING ACHIEVEMENT {0}", id);

				lock (_persistentDataLock)
				{
					// Saved as false before reporting, so the id stays pending on disk if the user
					// is logged out or the report never completes.
					_persistentData.data.unlockedAchievements[id] = false;
					_persistentData.Write();
				}

				Action<bool> onFinish = (bool success) => 
                {
					Log.InfoFormat ("ACHIEVEMENTS SERVICE : ACHIEVEMENT {0} UNLOCK {1}", id, (!success ? "FAILED" : "SUCCESS"));

					lock (_persistentDataLock)
					{
						// A failed report stores false, which leaves the id for the next login
						// retry.
						_persistentData.data.unlockedAchievements[id] = success;
						_persistentData.Write();
					}
				};

				// When not logged in, nothing is reported here and the pending entry waits for
				// OnSocialIDLoginStatusChanged.
				IfLoggedIn (() => {
					UnityEngine.Social.ReportProgress(id, 100.0, onFinish);
				});
			}
		}

		/**
		 * Execute callback if the user is loggedIn already
		 */
		private void IfLoggedIn(Action callback)
		{
			if (_socialIdenityService != null && _socialIdenityService.loginState == SocialIdentityService.LoginState.LoggedIn)
			{
				callback();
			}
		}

		/**
		 * Is called everytime the user is (successfully or unsuccessfully) logged in/out.
		 */
		private void OnSocialIDLoginStatusChanged (SocialIdentityService.LoginState loginState)
		{
			// The passed state is ignored and the service's current loginState decides, so a
			// logout event starts nothing.
			IfLoggedIn (() => this.StartCoroutine("UnlockAllPreviousAchievements"));
		}

		/**
		 * Will unlock all previous locked achievements in 5 seconds intervalls.
		 */
		private System.Collections.IEnumerator UnlockAllPreviousAchievements()
		{
			Log.InfoFormat ("ACHIEVEMENTS SERVICE : UNLOCKING ALL PREVIOUS ACHIEVEMENTS");

			Dictionary<string, bool> achievements;

			lock (_persistentDataLock)
			{
				// Iterates a copy because Unlock and its callback write to the live dictionary,
				// and changing a Dictionary during foreach throws.
				achievements = new Dictionary<string, bool>(_persistentData.data.unlockedAchievements);
			}

			foreach (var achievement in achievements)
			{
				if (achievement.Value == false)
				{
					Unlock(achievement.Key);
					yield return new WaitForSeconds(DELAY_BETWEEN_UNLOCKS);
				}
			}
		}

		private void OnDisable()
		{
			// The second test uses UnityEngine.Object's bool conversion, which is false once the
			// component has been destroyed.
			if (_socialIdenityService != null && _socialIdenityService)
			{
				_socialIdenityService.loginStatusChanged -= OnSocialIDLoginStatusChanged;
			}
		}
	}
}
