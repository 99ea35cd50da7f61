/*
 * Drives the victory screen for a finished level. RefreshView hides the view while loading;
 * otherwise it sets level info, tracks the funnel, grants the level award and then runs ShowAnim,
 * which fills stars, score, badges, mini-level data, missions, score rank and next unlock goals.
 * When Language.IsJapanese is set, ShowAnim waits for the award sync callback and for any ongoing
 * server communication to end. Next, retry, quit and mini-quit buttons are routed to handlers that
 * save the user, remove the game and dispatch managed view events chosen from the user's level
 * progress.
 */
using Pitaya.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using Alsanor.Services;
using Alsanor.Utils;

namespace Alsanor.Hex4
{
    public class VictoryMediator : ManagedMediator<IVictoryView>
    {
        /// <summary>
        /// Indexed by the number the view passes to PlayStarAudio, so that number must be 0, 1 or
        /// 2.
        /// </summary>
        private IList<AudioId> _starSounds = new List<AudioId>
        {
 	  	    AudioId.VictoryStar1,
            AudioId.VictoryStar2,
            AudioId.VictoryStar3
		};

        #region Injects
        
        [Inject]
        public ILevelList levels { get; set; }
        [Inject]
        public IUser user { get; set; }
        [Inject]
        public ILevelList levelList { get; set; }

        [Inject]
        public RestartLevelSignal restartLevel { get; set; }
        [Inject]
        public UpdateAppUISignal updateAppUI { get; set; }
        [Inject]
        public RemoveGameSignal removeGame { get; set; }
        [Inject]
        public TrackFunnelSignal trackFunnel { get; set; }

        [Inject]
        public CurrentLevelIndexChangedSignal currentLevelIndexChanged { get; set; }

        [Inject]
        public ISettings settings { get; set; }
        [Inject]
        public IFacebookService facebookService { get; set; }

        [Inject]
        public ShowMessageSignal showMessage { get; set; }

        [Inject]
        public IPitayaService pitaya { get; set; }

        [Inject]
        public ICustomLevelDic customLevelDic { get; set; }

        [Inject]
        public IMiniCharDic miniCharDic { get; set; }

        [Inject]
        public MissionDoneSignal missionDone { get; set; }
        
        [Inject]
        public SaveUserSignal saveUser { get; set; }
        
        [Inject]
        public ScoreAndObjectivesUpdatedSignal scoreAndObjectivesUpdated {get;set;}
        
        [Inject]
        public ICharacterInfoList avatar_dic { get; set; }

        /// <summary>
        /// Filled in ShowScoreRank before the rank screen event is dispatched.
        /// </summary>
        [Inject]
        public IScoreRankArgs scoreRankArgs { get; set; }

        [Inject]
        public IUIState uiState { get; set; }

        [Inject]
        public IScoreAndObjectivesUpdatedArgs scoreAndObjectivesArgs { get; set; }
        
        [Inject]
        public IUnlockConfigList unlockConfigList { get; set; }
        [Inject]
        public PuzzleMissionDoneSignal puzzleMissionDone { get; set; }
        [Inject]
	    public QuitGameSignal quitGameSignal { get; set; }
        [Inject]
        public IActivityConfig activity { get; set; }
        #endregion

        #region Event handlers

        /// <summary>
        /// Every handler added here is removed in TearDown, including the quit game signal
        /// listener; the two lists must stay in step.
        /// </summary>
        protected override void WireUp()
        {
            view.onNext += StartNextLevel;
            view.onRetry += Restart;
            view.onQuit += Quit;
            view.playVictorySound += PlayVictorySound;
            view.playStarAudio += PlayStarAudio;
            view.onMiniQuit += OnMiniQuit;
            quitGameSignal.AddListener (QuitGameFromSignal);
        }

        protected override void TearDown()
        {
            view.onNext -= StartNextLevel;
            view.onRetry -= Restart;
            view.onQuit -= Quit;
            view.playVictorySound -= PlayVictorySound;
            view.playStarAudio -= PlayStarAudio;
            view.onMiniQuit -= OnMiniQuit;
            quitGameSignal.RemoveListener (QuitGameFromSignal);
        }

        private void ShowScoreRank(int stars)
        {
            scoreRankArgs.showNPCScore = false;
            // Three or more stars delay the rank display by 5 seconds, fewer show it at once; the
            // dispatch itself is queued 0.1 s later on the main thread.
            scoreRankArgs.delayShow = stars >= 3 ? 5f : 0f;
            scoreRankArgs.refreshSelf = true;

            Loom.QueueOnMainThread(() => {
                this.managedViewEvent.Dispatch("!ShowScoreRank");
            }, 0.1f);
        }
        #endregion

        public override void RefreshView()
        {
            // While a loading handler exists the view is only hidden and nothing else runs.
            if(LoadingHandler.CurrentInstance != null)
			{
                view.HideWhenLoading();
                return;
            }

            view.SetActivity(activity);
            // Passes the user's highest level, the level just played and the setting that forces
            // the next level.
            view.SetLevelNum(user.maxLevelIndex, levelList.currentLevelIndex, settings.forceToNextLevel);
            view.ShowAfterLoading();

            // Funnel IDs are level-number times 100 plus a step; index 4 gives 549 here and 550
            // when Next is pressed.
            int funnelBeginID = (levelList.currentLevelIndex + 1) * 100 + 49;

            trackFunnel.Dispatch(funnelBeginID, "result screen of level " + (this.levelList.currentLevelIndex + 1));
            updateAppUI.Dispatch();

            // With Language.IsJapanese, DoShow runs from the award sync callback; otherwise it
            // runs right after the sync is started, without waiting.
            if (Language.IsJapanese) {
                GetLevelAward(() => {
                    DoShow();
                });
            }
            else {
                GetLevelAward ();
                DoShow ();
            }
        }

        /// <summary>
        /// Removes the view, plays its Hide animation, signals the world map, and 0.5 s later
        /// deactivates the managed view's current view.
        /// </summary>
        protected override void OnHide()
        {
			view.Remove();
			_managedView.TriggerAnimation("Hide", false);

            worldMapDragSignal.Dispatch();

            Loom.QueueOnMainThread(() => {
                var hud = (WireableView)_managedView.currentView;
                hud.gameObject.SetActive(false);
            }, 0.5f);
        }

        /// <summary>
        /// The signal's string is forwarded unchanged as the managed view event name.
        /// </summary>
        private void QuitGameFromSignal (string param) {
            removeGame.Dispatch ();
            saveUser.Dispatch (false);
            managedViewEvent.Dispatch (param);
        }
        /// <summary>
        /// With Language.IsJapanese, this polls every 0.2 s while server communication is in
        /// progress, then shows the animation 0.4 s after it ends.
        /// </summary>
        protected void DoShow() {
            if (Language.IsJapanese) {
                if (!pitaya.isOnCommunication) {
                    Loom.QueueOnMainThread(() => {
                        ShowAnim();
                    }, 0.4f);
                }
                else {
                    Loom.QueueOnMainThread(() => {
                        DoShow();
                    }, 0.2f);
                }
            }
            else {
                ShowAnim();
            }
        }
        protected void ShowAnim()
        {
            // The title gets the 1-based level number as its format argument.
            view.titleText = localizationService.GetText("ui_defeat_title", levelList.currentLevelIndex + 1);

            RefreshSumikkoAnimation();

            var scoreText = localizationService.GetText("ui_score");
            var thousandsSeparator = localizationService.GetText("thousands_separator");

            // Defaults from the finished level; mini levels replace stars and score from the mini
            // data below.
            var stars = uiState.victoryView.totalStars;
            var score = uiState.victoryView.totalScore;
            var isStarNew = user.isStarsNew;

            view.SetStars(stars, isStarNew);
            view.SetScore(score, scoreText, thousandsSeparator, isStarNew, stars);
            view.SetHappinessScore(uiState.victoryView.happinessScore, thousandsSeparator);
            view.SetRefillBadge(ShouldShowRefillBadge());
            // Sharing is offered only with three or more stars.
            if (stars < 3) {
                view.SetShareButton(false);
            }
            else {
                view.SetShareButton(true);
            }
            // Sent with the 1-based level number and the stars and score shown here.
            syncUserStars(levelList.currentLevelIndex + 1, stars, score);
            var levelType1 = LevelType.GetLevelType(levelList.currentLevelIndex);

            if(levelType1 == LevelType.TypeID.Mini)
            {
                // Used as the prefix of the events OnMiniQuit dispatches.
                _screenId = "MiniVictory";
                var currentMiniID = user.miniLevelData.currentMiniID;
                // Only a current mini ID above zero has mini stars, scores and a mini character to
                // show.
                if(currentMiniID > 0)
                {

                    stars = user.miniLevelData.GetLevelStarByLevel(levelList.currentLevelIndex);
                    view.SetStars(stars, isStarNew);

                    var currentMiniScores = user.miniLevelData.GetLevelScoresByID(currentMiniID);
                    // The latest mini score is the last entry; an empty list keeps the default
                    // score.
                    var lastScoreIndex = currentMiniScores.Count - 1;
                    if(lastScoreIndex >= 0)
                    {
                        score = currentMiniScores[lastScoreIndex];
                        view.SetScore(score, scoreText, thousandsSeparator, isStarNew, stars);

                        view.SetHappinessScore(uiState.victoryView.happinessScore, thousandsSeparator);
                    }

                    var currentMini = miniCharDic.getMiniCharByID(currentMiniID);
                    // The title is formatted with how many mini scores are recorded, as text.
                    var title = localizationService.GetText("minivictory_title", currentMiniScores.Count.ToString());
                    view.SetStr(title, currentMini.detail);
                }
                RefreshLevelProgress();
            }
            else
            {
                _screenId = "Victory";

            }
            // Level accomplishment is always reported, boss accomplishment only on boss levels.
            missionDone.Dispatch (new MissionVO(MissionConfigTypeID.ACCOMPLISH_LEVEL, levelList.currentLevelIndex + 1, 1));
            if(levelList.level.hasBoss)
                missionDone.Dispatch (new MissionVO(MissionConfigTypeID.ACCOMPLISH_BOSS_LEVEL, levelList.currentLevelIndex + 1, 1));
            // The level count mission is only reported while the level index is below 999.
            if (levelList.currentLevelIndex < 999) {
                missionDone.Dispatch(new MissionVO(MissionConfigTypeID.ACCOMPLISH_LEVEL_COUNT));
            }

            // Uses the stars after any mini override, so a mini level's own stars set the rank
            // delay.
            ShowScoreRank(stars);
            RefreshNextGoal();
            view.Refresh();
            OnRefreshGameUI(scoreAndObjectivesArgs.progress, scoreAndObjectivesArgs.completionPercentage);
            puzzleMissionDone.Dispatch();
        }

        /// <summary>
        /// True only with the energy system on, a boss level, and the next level being the newly
        /// reached maximum; for index 9 that means maxLevelIndex 10 with isMaxLevelNew set.
        /// </summary>
        private bool ShouldShowRefillBadge() {
            var isNextLevelNew = levelList.currentLevelIndex + 1 == user.maxLevelIndex && user.isMaxLevelNew;
            return settings.useEnergySystem && levelList.level.hasBoss && isNextLevelNew;
        }

        /// <summary>
        /// A mini level shows the character linked to the current mini ID; other levels show the
        /// current fight avatar.
        /// </summary>
        private void RefreshSumikkoAnimation() {
            var level = LevelType.GetLevelType(levelList.currentLevelIndex);
            if(level == LevelType.TypeID.Mini)
            {
                var id = user.miniLevelData.currentMiniID;
                var unlockSumikko = avatar_dic.GetCharacterByMiniID(id);

                view.currentFightAvatar = unlockSumikko.GetAvatarType();
            }
            else
            {
                var sumikko  = avatar_dic.GetCharacterByID(user.avatarData.currentFightAvatarID);
                view.currentFightAvatar = sumikko.GetAvatarType();
            }
        }

        /// <summary>
        /// Computes coin, best character and energy awards, shows them, adds the energy to the
        /// user, and syncs coins with the server; doneAction runs from the sync callback.
        /// </summary>
        private void GetLevelAward(Action doneAction = null) {

            var isNextLevelNew = levelList.currentLevelIndex + 1 == user.maxLevelIndex && user.isMaxLevelNew;

            var currentLevelIndex = levelList.currentLevelIndex;
            var customLevelConfig = customLevelDic.GetItemByLevel(currentLevelIndex);
            // Without a level config the awards show as zero and the method returns without
            // syncing or calling doneAction.
            if (customLevelConfig == null) {
                view.SetAward (0, 0, 0, 0);
                return;
            }
            var coinAward = customLevelConfig.coin_award;
            var bestSumikkoAward = 0;
            var firstCompleteLevelAward = 0;
            int energyAward = isNextLevelNew ? 1 : 0;       //FTUE 完成关卡奖励一点体力
            bool bonusDouble = false;
            
            if (isNextLevelNew) {
                firstCompleteLevelAward = customLevelConfig.first_award;
                // The first-completion award doubles when the activity's level threshold is
                // reached and its avatar is 0 or the current avatar's group; avatar ID 3005 is
                // group 3.
                if (activity.coinDoubleLevel <= user.maxLevelIndex
                    && (activity.coinDoubleAvatar == 0 || activity.coinDoubleAvatar == user.avatarData.currentFightAvatarID/1000)) {
                        firstCompleteLevelAward *= 2;
                        bonusDouble = true;
                    }
            }

            // Integer division rounds the avatar ID down to its group base, so 3005 becomes 3000
            // and is compared with the config's best character.
            var bestCharacter = user.avatarData.currentFightAvatarID/1000 * 1000;
            if ((bestCharacter > 0 && bestCharacter == customLevelConfig.best_char) || customLevelConfig.best_char == 0) {
                    bestSumikkoAward = customLevelConfig.best_award;
                }

            // Energy is added to the user directly, before the sync.
            user.energy += energyAward;

            // The config's best character reduced to its group number for display, or 0 when none
            // is set.
            var bonusSumikko = customLevelConfig.best_char > 0 ? customLevelConfig.best_char/1000 : 0;
            view.SetAward(coinAward + firstCompleteLevelAward, bestSumikkoAward, energyAward, bonusSumikko);

            missionDone.Dispatch (new MissionVO(MissionConfigTypeID.COLLECT_SUPERCOIN, bestCharacter));

            // The sync reason is "Vict" plus the 1-based level number.
            pitaya.syncEcnomicLaw(user.HandleCoin(0, coinAward + firstCompleteLevelAward, bestSumikkoAward), 
            "Vict" + (levelList.currentLevelIndex + 1), json => {
                if (doneAction != null)
                    doneAction ();
            });
        }

        private void StartNextLevel()
        {
            audioService.Play(AudioId.NeutralButton, true);

            // Step 50 follows the result screen's step 49 for the same level.
            int funnelBeginID = (this.levelList.currentLevelIndex + 1) * 100 + 50;

            trackFunnel.Dispatch(funnelBeginID, "pushed Go to Next of level   " + (this.levelList.currentLevelIndex + 1));
            
            AdvanceToNextLevel(true);
        }

        private void Quit()
        {
            audioService.Play(AudioId.NeutralButton, true);

            // Quit also advances the level index, but asks the world map not to start the next
            // level.
            AdvanceToNextLevel(false);
        }

        private void Restart()
        {

            // The user is saved before the restart signal is dispatched.
            saveUser.Dispatch(false);

            audioService.Play(AudioId.NeutralButton, true);

            updateAppUI.Dispatch();

            restartLevel.Dispatch(string.Empty);
        }

        private void PlayVictorySound()
        {
            audioService.Play(AudioId.LevelWon, true);
        }

        private void PlayStarAudio (int num)
        {
            // Throws if the view passes a number outside 0 to 2.
            var sound = _starSounds[num];
            audioService.Play(sound, true);
        }

        /// <summary>
        /// Removes the game and saves first, then picks the route: past the last level it quits to
        /// the map; a first play of a newly reached level goes through the avatar screen; otherwise
        /// it quits or restarts as described below.
        /// </summary>
        private void AdvanceToNextLevel(bool autoStartNextLevel)
        {
            removeGame.Dispatch();
            saveUser.Dispatch(false);
            
            var nextLevelIndex = levelList.currentLevelIndex + 1;

            // last level
            if (nextLevelIndex >= settings.maxLevel)
            {
                // At the end of the level list the map is told not to auto-start, and the last
                // level is its retry target.
                uiState.worldMap.autoStartNextLevel = false;
                uiState.worldMap.retryLevel = settings.maxLevel;
                managedViewEvent.Dispatch("!Quit");
                return;
            }

            // The current index moves on before the first-play test, so that test checks the new
            // level.
            levelList.currentLevelIndex = nextLevelIndex;
            currentLevelIndexChanged.Dispatch();

            // Example: finishing index 9 with maxLevelIndex 10 and isMaxLevelNew set makes index
            // 10 a first play.
            bool isFirstPlay = levelList.currentLevelIndex == user.maxLevelIndex  && user.isMaxLevelNew;

            if(isFirstPlay) {
                user.isMaxLevelNew = false;
                uiState.worldMap.autoStartNextLevel = autoStartNextLevel;
                uiState.worldMap.retryLevel = nextLevelIndex;
                uiState.worldMap.unlockNewLevel = isFirstPlay;
                // isMaxLevelNew is cleared first, so a later pass through here treats the same
                // level as already played.
                managedViewEvent.Dispatch("!AdvanceAvatar");
            }
            else
            {
                if(autoStartNextLevel)
                {
                    // A next level that already has stars goes back to the map; otherwise cleanup
                    // is dispatched before the restart event.
                    if(user.newLevelStars > 0) {
                        managedViewEvent.Dispatch("!Quit");
                    }
                    else {
                        managedViewEvent.Dispatch("!RestartCleanup");
                        managedViewEvent.Dispatch("!Restart");
                    }
                }
                else
                {
                    managedViewEvent.Dispatch("!Quit");
                }
            }
        }

        /// <summary>
        /// Runs only for current level index 37 or below; oldLevelIndex equals the current index,
        /// so index 5 sends ID 119 with message level5_next_button.
        /// </summary>
        public void TrackFunnel() {
            if (levelList.currentLevelIndex - 1 <= 36)
            {
                var oldLevelIndex = levelList.currentLevelIndex - 1 + 1;
                var funnelBeginID = (oldLevelIndex + 1) * 20 - 1;
                var message = "level" + oldLevelIndex + "_next_button";
                trackFunnel.Dispatch(funnelBeginID, message);
            }
        }
        /// <summary>
        /// The star total is the sum of all entries in levelStars, and the entry count is sent as
        /// the number of levels played.
        /// </summary>
        private void syncUserStars(int current_level, int level_stars, int level_score){
            var stars_dic = user.levelStars;
            int total_stars = 0;
            foreach(var s in stars_dic){
                total_stars += s;
            }
            // An empty user name is replaced by the localized default, and that name is stored on
            // the user before the sync.
            if (string.IsNullOrEmpty(user.userName)) {
                user.userName = localizationService.GetText("common_new_defaultname");
            }
            pitaya.syncPlayerData(user.userName, user.avatar, total_stars, stars_dic.Count, current_level, level_stars, level_score, user.recieve_heart);
            // Reports the star total as the collected star count.
            missionDone.Dispatch (new MissionVO(MissionConfigTypeID.COLLECT_STAR, 0, total_stars, true));
        }

        /// <summary>
        /// A mini level with three or more recorded scores opens the mini result; every other case
        /// dispatches the screen's cancel event.
        /// </summary>
        private void OnMiniQuit()
        {
            audioService.Play(AudioId.NeutralButton, true);
            var levelType = LevelType.GetLevelType(levelList.currentLevelIndex);
            if(levelType == LevelType.TypeID.Mini)
            {
                var currentMiniID = user.miniLevelData.currentMiniID;
                if(currentMiniID > 0)
                {
                    var mini_char = miniCharDic.getMiniCharByID(currentMiniID);
                    var scores = user.miniLevelData.GetLevelScoresByID(currentMiniID);
                    // The mini character fetched above is not needed for this test, which only
                    // counts scores.
                    if(scores.Count >= 3){
                        managedViewEvent.Dispatch(_screenId + "!ShowMiniResult");
                        return;
                    }
                }
            }
            managedViewEvent.Dispatch(_screenId + "!Cancel");
        }

        /// <summary>
        /// Each objective's text becomes collected over target, such as 3/10, before the icons are
        /// built.
        /// </summary>
        private void OnRefreshGameUI(IList<ObjectiveProgress> progress, float completionPercentage)
        {
            foreach(var p in progress){
                p.displayText = string.Format ("{0}/{1}", p.collected, p.target);
            }
            view.InitIcons(progress);
        }

        private void RefreshLevelProgress()
        {
            var levelScoreState = GetLevelScoreState(user.miniLevelData.GetLevelScoresByID(user.miniLevelData.currentMiniID));
            view.SetMiniLevelsProgress(levelScoreState);
        }

        /// <summary>
        /// Builds three states from the mini score count: 1 finished, 0 next to play, -1 not
        /// reached; one score gives [1, 0, -1], three or more give [1, 1, 1].
        /// </summary>
        private List<int> GetLevelScoreState(List<int> miniLevelScore)
        {
            var levelScoreState = new List<int>();
            for(int i=0;i<3;i++)
            {
                var state = -1;
                if(i < miniLevelScore.Count)
                {
                    state = 1;// 1 finish
                }
                else if(i == miniLevelScore.Count)
                {
                    state = 0;// 0 start
                }
                else
                {
                    state = -1;// -1 empty
                }
                levelScoreState.Add(state);
            }
            return levelScoreState;
        }

        private void RefreshNextGoal() {
            var currentLevelIndex = 0;
            var nextLevelIndex = 1;
            var maxLevelNum = user.maxLevelIndex;
            var cornerDic = unlockConfigList.unlockCornerDic;
            var avatarDic = unlockConfigList.unlockAvatarDic;

            // This dictionary is ordered. We want to find the
            // first level unlocking in the future
            foreach (var cDic in cornerDic) {
                nextLevelIndex = cDic.Key;
                // The first unlock level at or past the user's maximum is the goal, and
                // currentLevelIndex holds the previous unlock level.
                if (nextLevelIndex >= maxLevelNum) {
                    // Progress is measured from the previous unlock; with unlocks at 10 and 20 and
                    // maximum 15 it is (15-10)/(20-10) = 0.5, and 5 levels remain for the text.
                    view.SetNextCorner(cDic.Value.pic, localizationService.GetText(cDic.Value.desc, nextLevelIndex - maxLevelNum), (float)(maxLevelNum - currentLevelIndex)/(float)(nextLevelIndex - currentLevelIndex));
                    break;
                } 
                else {
                    currentLevelIndex = nextLevelIndex;
                }
            }

            foreach (var aDic in avatarDic) {
                nextLevelIndex = aDic.Key;
                // Avatars use a strict greater test and pass the unlock level itself to the text;
                // if no key qualifies, no next avatar is set.
                if (nextLevelIndex > maxLevelNum) {
                    view.SetNextAvatar(aDic.Value.pic, localizationService.GetText(aDic.Value.desc, nextLevelIndex));
                    break;
                }
            }
        }
    }
}
