/*
 * Runs the hand-off from the level start screen into the game. RefreshView starts the view's
 * opening animation. When the fade-in finishes, the mediator clears reloadable resources,
 * dispatches "!BeginLevel" and schedules InitGame after settings.loadingDuration. StartGame then
 * either spends energy or checks lives, and stores a one-shot _onGameLoaded continuation that
 * dispatches "!Start". That continuation runs at once if the game is already loaded, or later when
 * GameLoadedSignal fires. _onGameLoaded is the shared state between these steps: InitGame and
 * OnHide clear it, and it clears itself after running.
 */
using System;
using UnityEngine;

namespace Alsanor.Hex4
{
    public class StartMediator : ManagedMediator<IStartView>
    {
        /// <summary>
        /// Dispatched only from the _onGameLoaded continuation, so it is sent once the game has
        /// loaded and the energy or life check has passed.
        /// </summary>
        private const string UI_EVENT_START_GAME = "!Start";

        [Inject]
        public IUser user { get; set; }

        [Inject]
        public ILevelList levelList { get; set; }

        [Inject]
        public GameLoadedSignal gameLoaded { get; set; }

        [Inject]
        public LevelToObjectivesSignal levelToObjectives { get; set; }

        [Inject]
        public IFacebookService facebook { get; set; }

        [Inject]
        public ISettings settings { get; set; }

        [Inject]
        public IRoundStats roundStats { get; set; }

        [Inject]
        public IGame game { get; set; }

        [Inject]
        public ICharacterInfoList avatarInfoList { get; set; }

        [Inject]
        public ISkillDic skillDic { get; set; }

        [Inject]
        public IAvatarItemDic itemDic { get; set; }

        [Inject]
        public ICustomLevelDic customLevelDic { get; set; }

        [Inject]
        public IPassiveSkillDataPerRound passiveSkillData { get; set; }

        [Inject]
        public IBuffDic buffDic { get; set; }

        [Inject]
        public IEnergy energy { get; set; }

        [Inject]
        public SaveUserSignal saveUser { get; set; }

        [Inject]
        public Pitaya.Services.IPitayaService pitaya { get; set; }

        [Inject]
        public IActivityConfig activity { get; set; }

        /// <summary>
        /// Null means that nothing happens when the game finishes loading, for example after an
        /// energy check that failed.
        /// </summary>
        private Action _onGameLoaded;

        /// <summary>
        /// Every subscription made here has a matching removal in TearDown. Keep the two methods in
        /// step when adding handlers.
        /// </summary>
        protected override void WireUp()
        {
            // Friend request updates recompute the companion precharge values in roundStats.
            facebook.requestService.onRequestsUpdate += UpdatePrefillHelpers;
            gameLoaded.AddListener(OnGameLoaded);

            view.onFadeInDone += OnFadeInDone;
            view.onFadeOutDone += OnFadeOutDone;
        }

        private bool isShowDiceResult = false;

        protected override void TearDown()
        {
            facebook.requestService.onRequestsUpdate -= UpdatePrefillHelpers;
            gameLoaded.RemoveListener(OnGameLoaded);

            view.onFadeInDone -= OnFadeInDone;
            view.onFadeOutDone -= OnFadeOutDone;
        }

        public override void RefreshView()
        {
            Application.targetFrameRate = 50;
            // The view uses this index to choose what to show: the default node below 3, otherwise
            // a random node.
            view.StartAnim(user.maxLevelIndex);
        }

        private void OnFadeInDone()
        {
            ResourcesReloadManager.ClearAll();
            managedViewEvent.Dispatch("!BeginLevel");
            // Loom defers InitGame on the main thread by the configured loading duration, so the
            // game starts only after the loading screen has had time to show.
            Loom.QueueOnMainThread(InitGame, settings.loadingDuration);
        }

        private void OnFadeOutDone()
        {
            // Calls base.OnHide and not this class's OnHide override. The override starts the
            // view's fade-out, and that fade-out ends here, so calling the override would start
            // another fade-out.
            base.OnHide();
        }

        private void InitGame()
        {
            // While the language is Japanese and the pitaya service is communicating, InitGame
            // polls itself every 0.2 seconds instead of starting.
            if (Alsanor.Utils.Language.IsJapanese && pitaya.isOnCommunication)
            {
                Loom.QueueOnMainThread(InitGame, 0.2f);
                return;
            }

            // Drops any continuation left from an earlier attempt before StartGame decides whether
            // to set a new one.
            _onGameLoaded = null;

            ILevel level = levelList.level;

            int stars = user.GetStars(levelList.currentLevelIndex);

            StartGame();
        }

        /// <summary>
        /// Replays, where the current index is below the user's max index, cost at most
        /// settings.replayRequiredEnergy. For example, level energy 5 with replay cost 3 costs 3 on
        /// a replay and 5 on a first play. A level with energy 0 costs 0 either way.
        /// </summary>
        private int GetRequiredEnergy()
        {
            int requiredEnergy = levelList.level.energy;

            if (requiredEnergy > 0 && levelList.currentLevelIndex < user.maxLevelIndex)
            {
                requiredEnergy = Mathf.Min(levelList.level.energy, settings.replayRequiredEnergy);
            }

            return requiredEnergy;
        }

        private void SetInitialTab()
        {
            int levelIndex = levelList.currentLevelIndex;

            bool hasAlreadyBeenPlayed = user.GetScore(levelIndex) > 0;
            // The comparison is inclusive, so the feature is enabled from the introduction level
            // onward.
            bool prechargeFeatureIsEnabled = levelList.currentLevelIndex >= settings.prechargeFeatureIntroductionLevel;
			
			if (settings.prechargeFeature == PrechargeFeatureStatusId.FriendNotPresent)
            {
            }
            else if (hasAlreadyBeenPlayed || !prechargeFeatureIsEnabled)
            {
            }

            UpdatePrefillHelpers();
        }

        /// <summary>
        /// The helper count is the number of friend helpers for the current level, plus one when
        /// the setting is PrefilledWithAFriend, capped at 5. The charge is helpers × levelPrecharge
        /// × companionRequiredCharge, truncated to int. For example, 2 helpers plus the prefill
        /// gives 3, and with levelPrecharge 0.1 and required charge 100 the charge is 30.
        /// </summary>
        private void UpdatePrefillHelpers()
        {
            int helpers = facebook.companionPrechargeService.GetHelperForLevel(levelList.currentLevelIndex).Count;

            if (settings.prechargeFeature == PrechargeFeatureStatusId.PrefilledWithAFriend)
            {
                helpers++;
            }

            helpers = Mathf.Min(helpers, 5);

            float companionCharge = helpers * settings.levelPrecharge * levelList.level.companionRequiredCharge;

            roundStats.companionPrechargeHelpersAmount = helpers;
            roundStats.companionPrecharge = (int)companionCharge;
        }

        /// <summary>
        /// Drops any pending start so that a late GameLoadedSignal cannot dispatch "!Start". The
        /// view's fade-out then ends in OnFadeOutDone.
        /// </summary>
        protected override void OnHide()
        {
            _onGameLoaded = null;
            view.OnDelete();
        }

        /// <summary>
        /// Called both by GameLoadedSignal and directly by StartGame. It does nothing when no
        /// continuation is set.
        /// </summary>
        private void OnGameLoaded()
        {
            if (_onGameLoaded != null)
            {
                _onGameLoaded();
            }
        }

        private void StartGame()
        {
            audioService.Crossfade(MusicStreamId.WorldMap, MusicStreamId.Game);

            if (settings.useEnergySystem)
            {
                StartGameEnergySystem();
            }
            else
            {
                StartGameLifeSystem();
            }

            // If loading has already finished, the signal will not arrive for this start, so the
            // continuation runs immediately.
            if (game.loaded)
            {
                OnGameLoaded();
            }
        }

        private void StartGameEnergySystem()
        {
            int requiredEnergy = GetRequiredEnergy();
            // When energy is short, nothing is deducted and _onGameLoaded stays null, so "!Start"
            // is never dispatched.
            if (user.energy >= requiredEnergy)
            {

				// At full energy the recharge timer starts now. The next energy time is set to now
				// plus the recharge seconds, using the activity value when activity.energyRecharge
				// is on. The time is only ever moved later: now 1000 with recharge 600 gives 1600,
				// but an existing 2000 is kept.
				if (user.energy == energy.maxEnergy){
					
					int newNextEnergy = Alsanor.ThreadSafe.Time.EpochTime() + ( activity.energyRecharge ? settings.energyRechargeTimeSecondsAct : settings.energyRechargeTimeSeconds );

					if(user.nextEnergyAt < newNextEnergy){
						user.nextEnergyAt = newNextEnergy;
					}
				}
				
                // The deduction comes after the full-energy check, because that check must see the
                // energy before spending.
                user.energy -= requiredEnergy;

                user.myPageData.AddPuzzleNum();

                // Persists the energy, timer and puzzle count changes before the game loads.
                saveUser.Dispatch(true);

                // The continuation nulls itself so that a repeated load signal cannot dispatch
                // "!Start" twice.
                _onGameLoaded = () =>
                {
                    managedViewEvent.Dispatch(UI_EVENT_START_GAME);
                    _onGameLoaded = null;
                };
            }
        }

        private void StartGameLifeSystem()
        {
            // Lives are only checked here, not deducted.
            if (user.lives > 0)
            {
                _onGameLoaded = () =>
                {
                    managedViewEvent.Dispatch(UI_EVENT_START_GAME);
                    _onGameLoaded = null;
                };
            }
        }

        private void Cancel()
        {
        }
    }
}
