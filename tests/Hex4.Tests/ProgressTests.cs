using System;
using System.Linq;
using Alsanor.Hex4;
using Hex4.Host;
using Newtonsoft.Json.Linq;
using UnityEngine.iOS;
using Xunit;

namespace Hex4.Tests
{
    /// <summary>
    /// The player's progress on the real start: a won level's missions and puzzle piece, the
    /// returning player's map, the starting avatar, a change saved on the device only, and the
    /// local notifications.
    /// </summary>
    public class ProgressTests : RealRun
    {
        private IUser user
        {
            get { return host.app.GetInstance<IUser>(); }
        }

        private ILocalizationService texts
        {
            get { return host.app.GetInstance<ILocalizationService>(); }
        }

        /// <summary>
        /// The row of a mission in the mission screen's list of missions (its name is the
        /// mission's text).
        /// </summary>
        private MissionItemView MissionRow(int id)
        {
            var missions = ((BottomAppHUDView)host.FindView("BottomAppHUD")).missionView;
            return missions.normalGrid.GetComponentsInChildren<MissionItemView>().Single(row => row.desc.text == texts.GetText("mission_name_" + id));
        }

        [Fact]
        public void WinningLevelOneCountsOnceForTheMissionsAndThePuzzleWhenTheVictoryScreenShows()
        {
            Start();
            StartLevelOneAsANewPlayer(4);
            PlayTheHints();

            // Won, nothing is counted until the victory screen shows (with the score ranking over
            // it) and reports the level, once a round: to the missions, and to the puzzle missions
            // (puzzle_mission.json's mission 1001 gives piece 111 for clearing one of levels 1 to
            // 12). Then its next button, back on the map past the screens of what level 1 opened.
            Assert.Equal("Game|GameHUD|WonBanner", host.uiFlow.screenStack);
            Assert.Equal(0, user.missionData.GetMissionData(2));
            Assert.False(user.IsGetPuzzlePic(111));
            FramesUntil(() => host.uiFlow.screenStack.EndsWith("|Victory|ScoreRank"), 1000);
            Assert.True(user.IsGetPuzzlePic(111));
            Assert.True(host.Press("Victory", "OnNext"));

            // Back on the map, past the screen of what level 1 opened (the gacha; no character
            // unlock, the starting one is owned), the mission screen on its tab of the missions
            // (mission_config.json): "clear level 1" waits to be claimed, "clear 3 levels" is at 1
            // of 3, "defeat a boss" (level 1 has none) at 0.
            Assert.Equal("WorldMap|BottomAppHUD|AppHUD|CommonView", host.uiFlow.screenStack);
            Assert.True(host.Press("CommonView", "OnConfirmClick"));
            Assert.Equal("WorldMap|BottomAppHUD|AppHUD", host.uiFlow.screenStack);
            Assert.True(host.Press("MissionView", "OnMission"));
            Assert.True(host.Press("MissionView", "OnShowNormalList"));
            Assert.True(MissionRow(1).getBt.activeSelf);
            Assert.Equal("1/3", MissionRow(2).goalLabel.text);
            Assert.Equal("0/1", MissionRow(3).goalLabel.text);

            // The puzzle screen: the first book's cover has the new mark and counts the piece
            // among its 20. The cover opens the book (its button hands the cover to OpenBook);
            // past the catalog, the first page's pieces show their missions' progress: 1001 done,
            // 1002 (three stars) at the stars of the round.
            host.Event("!ShowPuzzle");
            var puzzle = (PuzzleView)host.FindView("Puzzle");
            PuzzleBookCover cover = puzzle.bookCovers[0];
            int pieces = user.TotalPuzzlePicOfBook(1);
            Assert.InRange(pieces, 1, 19);
            Assert.True(cover.newNode.activeSelf);
            Assert.Equal(pieces * 100 / 20 + "%", cover.goalLabel.text);
            Assert.True(host.Press("Puzzle", "OpenBook", cover.name));
            Assert.True(host.Press("PuzzleBook", "ShowNextPage"));
            PuzzlePic[] pics = puzzle.puzzleBook.puzzlePicsGroup;
            var missions = host.app.GetInstance<IPuzzleMissionConfigList>();
            Assert.Equal(texts.GetText("puzzle_mission_ui_progress_total", 1, missions.GetPuzzleMission(111).goalPara1), pics[0].progressLabel.text);
            Assert.Equal(texts.GetText("puzzle_mission_ui_progress_total", user.GetStars(0), missions.GetPuzzleMission(112).goalPara1), pics[1].progressLabel.text);
            Assert.Equal(texts.GetText(missions.GetPuzzleMission(112).desc, missions.GetPuzzleMission(112).goalPara1), pics[1].goalLabel.text);
        }

        [Fact]
        public void AReturningPlayersMapAndBarsComeBackPastTheHomeScreenAndTheMapTakesInWhatWaitsForIt()
        {
            // Level 1 won in a first run (the victory screen saves it); the app is killed.
            Start();
            StartLevelOneAsANewPlayer(4);
            PlayTheHints();
            FramesUntil(() => host.uiFlow.screenStack.EndsWith("|Victory|ScoreRank"), 1000);
            host.Stop();

            // The next run, an operator's command waiting: the home screen's start takes the
            // loading screen away; the map and both bars come back on screen, and the map takes the
            // command in and syncs the check-in, which shows the day's notice.
            Start();
            FramesUntil(() => host.uiFlow.screenStack.EndsWith("|Intro"));
            host.GMCommand("SetCoin", "777");
            Assert.True(host.Press("Intro", "OnStart"));
            Assert.Equal("WorldMap|BottomAppHUD|AppHUD|PopupNotice", host.uiFlow.screenStack);
            Assert.All(new[] { "WorldMap", "BottomAppHUD", "AppHUD" }, screen => Assert.NotEqual(10000f, host.FindView(screen).transform.localPosition.x));
            Assert.Equal(777, user.coin);
        }

        [Fact]
        public void TheStartingAvatarIsOwnedAndIsChosenAgainAfterAnother()
        {
            // Past the home screen, the map adds the characters that the cleared levels open (1001
            // at level 3).
            StartPast("3,3,3");
            Assert.Equal(3, user.maxLevelIndex);

            // The avatar screen: 1001's tab, 1001 chosen, Fight.
            var avatars = ChooseOnTheAvatarScreen("1000", "1001");
            Assert.True(avatars.fightBtn.enabled);
            Assert.True(host.Press("Avatar", "OnFight"));
            Assert.Equal(1001, user.avatarData.currentFightAvatarID);

            // Again, the starting penguin: it is owned and fights again.
            avatars = ChooseOnTheAvatarScreen("3000", CharacterConstants.CHARACTER_DEFAULT_ID_PENGUIN.ToString());
            Assert.True(avatars.fightBtn.enabled);
            Assert.True(host.Press("Avatar", "OnFight"));
            Assert.Equal(CharacterConstants.CHARACTER_DEFAULT_ID_PENGUIN, user.avatarData.currentFightAvatarID);
            Assert.Equal("WorldMap|BottomAppHUD|AppHUD", host.uiFlow.screenStack);
        }

        [Fact]
        public void TheSwitchOnALevelOfATypeNotOwnedShowsTheTypesCharacterAndTheScreenShowsAgain()
        {
            // Level 4 recommends type 4000 (levels_custom.json), of which no character is owned.
            StartPast("3,3,3");
            host.PressLevelNode(4);
            var preStart = (PreStartView)host.FindView("PreStart");
            Assert.Equal(texts.GetText("start_talk_unrecom", "Lizard"), preStart.recommendTalk.text);

            // The switch makes the type's own character the fighter and shows it.
            Assert.True(host.Press("PreStart", "OnSwitcAvatar"));
            Assert.Equal(4000, user.avatarData.currentFightAvatarID);
            Assert.NotNull(preStart.avatarShowContainer.transform.FindChild("4000"));

            // Closed and opened again, the screen shows with it.
            host.Frames(HeadlessHost.PressFrames);
            Assert.True(host.Press("PreStart", "OnCancel"));
            host.PressLevelNode(4);
            Assert.EndsWith("|PreStart", host.uiFlow.screenStack);
            Assert.Equal(texts.GetText("start_talk_recom", "Lizard"), preStart.recommendTalk.text);
        }

        /// <summary>
        /// The bottom bar's avatar button (once the screens take touches again), then the tab of a
        /// character type and a character of it.
        /// </summary>
        private AvatarView ChooseOnTheAvatarScreen(string tab, string character)
        {
            FramesUntil(() => !NGUIMask.CurrentInstance.isLocked);
            Assert.True(host.Press("BottomAppHUD", "OnAvatar"));
            Assert.True(host.Press("Avatar", "OnAvatarTab", tab));
            Assert.True(host.Press("Avatar", "OnSelectAvatar", "ScrollView/avatarGrid/" + character));
            return (AvatarView)host.FindView("Avatar");
        }

        [Fact]
        public void CurrencySpentAndSavedOnlyOnTheDeviceIsKeptByTheNextStartAndReachesTheBackend()
        {
            Start();
            user.HandleCurrency(-10);
            int currency = user.currency;
            host.app.GetInstance<SaveUserSignal>().Dispatch(true);
            // Killed: no background, no sync.
            host.Stop();

            Start();
            host.Frames(30);
            Assert.Equal(currency, user.currency);
            var read = JObject.Parse(Servers.GameBackend.Handle("kv/read", new JObject {
                { "bucket", "userData" }, { "user_id", Alsanor.Services.SBS.Authentication.GetUserContext().user_id } }.ToString()));
            var saved = JObject.Parse((string)read["data"]);
            Assert.Equal(currency, (int)saved["currencyFreeSum"] + (int)saved["currencyBuySum"]);
        }

        [Fact]
        public void LeavingTheAppWithALifeMissingSchedulesTheRefillAndRemindersAndComingBackClearsThem()
        {
            Start();
            host.app.GetInstance<SubtractLifeSignal>().Dispatch(Alsanor.ThreadSafe.Time.EpochTime());
            host.Frames(1);

            host.Pause(true);
            LocalNotification[] scheduled = NotificationServices.scheduledLocalNotifications;
            DateTime full = DateTime.Now.AddSeconds(user.nextLiveAt - Alsanor.ThreadSafe.Time.EpochTime() + 1);
            Assert.InRange((scheduled[0].fireDate - full).TotalSeconds, -2, 2);
            Assert.Equal(host.app.GetInstance<ILocalizationService>().GetText("notification_loggedout_livesrefilled"), scheduled[0].alertBody);
            // The reminders: an hour before 1, 3, 7 ... 180 days away.
            Assert.Equal(new[] { 1, 3, 7, 14, 30, 60, 90, 120, 150, 180 },
                scheduled.Skip(1).Select(n => (int)Math.Round((n.fireDate - DateTime.Now).TotalHours + 1) / 24));

            host.Pause(false);
            Assert.Empty(NotificationServices.scheduledLocalNotifications);
        }
    }
}
