/*
 * Drives the per-level score ranking popup. Boards are cached per zero-based level index in the
 * user's scoreRankDic. A missing level is requested from the server and parsed into a
 * SortedDictionary keyed so higher scores come first; when the reply yields no entries or fails to
 * parse, five generated NPC entries are used instead. The player's own score is merged in, then
 * the view is refreshed and popped in with the delay from scoreRankArgs. Facebook data updates
 * drop every cached board and fetch again, and hiding waits until the view reports OnDeleteDone.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Pitaya.Services;
using Alsanor.Foundation.Json;
using System;

namespace Alsanor.Hex4
{
	public class ScoreRankMediator : ManagedMediator<IScoreRankView>
   {
		[Inject]
		public IUser user { get; set; }
		
		[Inject]
		public ILevelList levelList { get; set; }
		
		[Inject]
		public IScoreRankArgs scoreRankArgs { get; set; }

		[Inject]
		public IFacebookService facebook { get; set; }

		[Inject]
		public IPitayaService pitaya { get; set; }
		
		[Inject]
		public IImageCachingService imageCachingService { get; set; }
		
		[Inject]
		public ILocalizationService localizationService { get; set; }
		
		[Inject]
		public ICommonConfirm commonConfirmContext { get; set; }
		
		[Inject]
		public ISettings settings {
			get;
			set;
		}
		
		/// <summary>
		/// Same dictionary object as user.scoreRankDic, so clearing or filling it here changes the
		/// user's cache too.
		/// </summary>
		private Dictionary<int, IDictionary<int, PlayerScore>> scoreList;
		
		/// <summary>
		/// npcNames and npcHeads are parallel: one shuffled index picks both an NPC's name key and
		/// its head sprite.
		/// </summary>
		private string[] npcNames = new string[]{
			"sumikko_name_1000",
			"sumikko_name_2000",
			"sumikko_name_3000",
			"sumikko_name_4000",
			"sumikko_name_5000"
		};
		private int[] npcHeads = new int[]{
			2,
			6,
			3,
			4,
			5
		};

		/// <summary>
		/// Copied from scoreRankArgs before Reset, because the server reply can arrive after the
		/// args are cleared.
		/// </summary>
		private float delayShow;
		protected override void WireUp ()
		{
			scoreList = user.scoreRankDic;
			view.OnDeleteDone += OnDeleteDone;
			facebook.basicDataService.onBasicDataUpdate += UpdateFBLogin;
			view.onLoginFacebook += OnLoginFacebook;
		}

		protected override void TearDown ()
		{
			view.OnDeleteDone -= OnDeleteDone;
			facebook.basicDataService.onBasicDataUpdate -= UpdateFBLogin;
			view.onLoginFacebook -= OnLoginFacebook;
		}

		protected override void OnHide(){
			// Hiding is split: OnDelete starts the view's removal, and the base hide runs only
			// when OnDeleteDone comes back.
			view.OnDelete();
		}

		private void OnDeleteDone(){
			base.OnHide ();
		}

		private void UpdateFBLogin(){
			view.ShowFBBt (facebook.state != FacebookState.LoggedIn);
			// Every cached level is dropped, so boards are rebuilt with the new login.
			scoreList.Clear ();
			FetchScoreRank ();
		}

		public override void RefreshView ()
		{
			view.Refresh ();
			// Until either index reaches 4, the view is refreshed but nothing is fetched or shown,
			// and scoreRankArgs is not reset.
			if (user.maxLevelIndex < 4 && levelList.currentLevelIndex < 4) {
				return;
			}
			view.userHead = user.head+"";
			view.userName = user.userName;
			view.ShowFBBt (facebook.state != FacebookState.LoggedIn);
			delayShow = scoreRankArgs.delayShow;
			FetchScoreRank ();
			
			scoreRankArgs.Reset();
		}

		private void FetchScoreRank(){
			if (scoreList.ContainsKey(levelList.currentLevelIndex)) {
				// refreshSelf is honored only on this cached path; fresh server data always merges
				// the player's score.
				if(scoreRankArgs.refreshSelf){
					UpdateSelfScore(levelList.currentLevelIndex);
				}
				ScoreRankFetchOk();
				return ;
			}
			// The server uses one-based levels, hence the +1; the reply's level is turned back
			// with -1.
			pitaya.getLevelScore (levelList.currentLevelIndex+1, 10, FetchScoreRankCallback);
		}

		private void FetchScoreRankCallback (string json){
			// The inner catch falls back to NPC scores on any parse failure; the outer catch
			// discards anything thrown while showing the result.
			try {
				try {
					JSONNode obj = JSON.Deserialize (json);
					int status = obj.GetInt ("status", 0);
					// A non-200 status returns with no NPC fallback and without showing the view.
					if (status != 200) {
						return ;
					}
					
					SortedDictionary<int, PlayerScore> rankedScores = new SortedDictionary<int, PlayerScore> ();
					JSONArray entries = obj.GetCollection ("content");
					PlayerScore playerScore = null;
					int current_level = -1;
					int score = 0;
					
					Dictionary<int, int> sameScoreCount = new Dictionary<int, int>();
					foreach (JSONNode c in entries) {
						score = c.GetInt ("score");
						// Zero scores are skipped, so a reply holding only zeros yields the NPC
						// board.
						if (score == 0) {
							continue;
						}
						playerScore = new PlayerScore ();
						playerScore.fb_id = c.GetString ("fb_id");
						// Players without an fb_id are identified by uid, and missing avatars
						// default to "1".
						if (string.IsNullOrEmpty(playerScore.fb_id)) {
							playerScore.fb_id = c.GetString ("uid");
						}
						playerScore.name = c.GetString ("name");
						playerScore.score = score;
						playerScore.avatar = c.GetString ("avatar");
						if (string.IsNullOrEmpty(playerScore.avatar)) {
							playerScore.avatar = "1";
						}
						// The board's level comes from the first kept entry only.
						if (current_level == -1) {
							current_level = c.GetInt ("level") - 1;
						}
						if(!sameScoreCount.ContainsKey(playerScore.score)){
							sameScoreCount[playerScore.score] = 0;
						}else {
							sameScoreCount[playerScore.score] += 1;
						}
						playerScore.self = false;
						// Keys are 9000000 minus (score*10 plus a per-score repeat count), so the
						// ascending sort lists higher scores first. Example: scores 500, 500, 300
						// get keys 8995000, 8994999 and 8997000, which orders them as the second
						// 500, then the first 500, then 300.
						rankedScores [9000000 - (playerScore.score * 10 + sameScoreCount[playerScore.score])] = playerScore;
					}
					
					if (current_level == -1) {
						current_level = levelList.currentLevelIndex;
					}

					if (rankedScores.Count == 0) {
						AddNPCScoreRank (current_level);
					} else {
						scoreList [current_level] = rankedScores;
						UpdateSelfScore(current_level);
					}
					
				} catch (Exception){
					//fetch score error
					AddNPCScoreRank (levelList.currentLevelIndex);				
				}
				ScoreRankFetchOk ();
			} catch (Exception){
			}
		}
		
		private void ScoreRankFetchOk ()
		{
			if(!scoreList.ContainsKey(levelList.currentLevelIndex))
				return;
			
			IDictionary<int, PlayerScore> scores = scoreList [levelList.currentLevelIndex];
			view.RefreshPlayerRank (scores, imageCachingService,scores.ContainsKey(0));
			view.OnPopIn (delayShow);
		}
		
		private void OnLoginFacebook ()
		{
			commonConfirmContext.descLabel = localizationService.GetText ("common_tips_facebook_unavaliable");
			commonConfirmContext.state = 5;
			managedViewEvent.Dispatch ("!ShowCommonView");
		}

		/// <summary>
		/// Builds five NPC rows for the level from GetNPCScores and the level-seeded order from
		/// GetRandomIndex.
		/// </summary>
		private void AddNPCScoreRank(int level){
			SortedDictionary<int, PlayerScore> rankedScores = new SortedDictionary<int, PlayerScore> ();
			int[] score = GetNPCScores(level);
			int[] rindex = GetRandomIndex(level);
			
			int ri = 0;
			for(int i = 0; i < 5; i++){
				ri = rindex[i];
				PlayerScore playerScore = new PlayerScore ();
				playerScore.name = localizationService.GetText(npcNames[ri]);
				playerScore.score = score[i];
				playerScore.avatar = npcHeads[ri] + "";
				playerScore.self = false;
				rankedScores [9000000 - (playerScore.score * 10)] = playerScore;
			}			
			// Key 0 holds a null marker that sorts first; ScoreRankFetchOk passes its presence to
			// the view as a flag, and UpdateSelfScore skips null values.
			rankedScores [0] = null;
			
			scoreList [level] = rankedScores;
			UpdateSelfScore (level);
		}
		
		private void UpdateSelfScore(int level){
			if (!scoreList.ContainsKey(level)) {
				return;
			}
			IDictionary<int, PlayerScore> rankedScores = scoreList [level];
			int score = user.GetScore (level);
			// Nothing is merged when the user has no score for the level.
			if(rankedScores == null || rankedScores.Count == 0 || score == 0){
				return;
			}
			foreach (KeyValuePair<int,PlayerScore> kvp in rankedScores) {
				if (kvp.Value == null || !kvp.Value.self) {
					continue;
				}
				// An existing self entry is replaced only by a higher score. It is stored under
				// its new key, the old pair is removed, and the method returns before enumeration
				// goes on.
				if (kvp.Value.score >= score) {
					return ;
				}
				kvp.Value.score = score;
				rankedScores [9000000 - (score * 10)] = kvp.Value;
				rankedScores.Remove (kvp);
				return ;
			}

			// With no self entry yet, a new one is added under the same key formula, without the
			// repeat count.
			PlayerScore s = new PlayerScore ();
			s.name = user.userName;
			s.score = score;
			s.self = true;
			if (!String.IsNullOrEmpty(facebook.facebookId)) {
				s.fb_id = facebook.facebookId;
			}
			rankedScores [9000000 - (s.score * 10)] = s;			
		}

		/// <summary>
		/// Deterministic shuffle of 0 to 4 seeded by the level, so a level always shows the same
		/// NPCs in the same order. Example: level 0 gives r 99, and the swaps at 99 % 4 = 3, 99 % 3
		/// = 0, 99 % 2 = 1 and 99 % 1 = 0 yield [2, 4, 1, 0, 3].
		/// </summary>
		private int[] GetRandomIndex(int levelNum){
			int r = (levelNum + 1) * 99;
			int[] numbers = new int[]{0,1,2,3,4};
			int swapIndex = numbers[0];
			int swapped = numbers[0];
			for(int i = 4; i > 0; i--){
				swapIndex = r % i;
				swapped = numbers[swapIndex];
				numbers[swapIndex] = numbers[i];
				numbers[i] = swapped;
			}
			return numbers;
		}

		/// <summary>
		/// Spreads NPC scores around the current level's three star thresholds; with any other
		/// threshold count, every score stays 0. Example: thresholds [1000, 2000, 3000] give 800,
		/// 1150, 1600, 2300 and 2400.
		/// </summary>
		private int[] GetNPCScores(int levelNum){
			int[] scores = new int[5];
			IList<int> thresholds = levelList.level.starThresholds;
			if(thresholds.Count == 3){
				scores[0] = (int)(thresholds[0] * 0.8f);
				scores[1] = (int)(thresholds[0] * 1.15f);
				scores[2] = (int)(thresholds[1] * 0.8f);
				scores[3] = (int)(thresholds[1] * 1.15f);
				scores[4] = (int)(thresholds[2] * 0.8f);
			}
			return scores;
		}
    }
}
