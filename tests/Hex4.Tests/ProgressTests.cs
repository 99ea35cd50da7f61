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
    /// The player's progress on the real start: the returning player's map, the switch to a
    /// level's recommended character, the survey after level 5, a change saved on the device only,
    /// and the local notifications.
    /// </summary>
    public class ProgressTests : RealRun
    {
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
        public void TheSwitchOnALevelOfATypeNotOwnedShowsTheTypesCharacterAndTheScreenShowsAgain()
        {
            // Level 4 recommends type 4000 (levels_custom.json), of which no character is owned.
            StartPast("3,3,3");
            Assert.Equal(3, user.maxLevelIndex);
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

        [Fact]
        public void LevelFiveWonForTheFirstTimeOffersTheSurveyOnTheMapWhoseConfirmOpensTheRatePageAndMailsItsGiftAndAWinAgainOffersItNoMore()
        {
            // A player past level 4 wins level 5 from its node with the hints, then the victory's
            // next.
            StartPast("3,3,3,3");
            Commands.Seed(1);
            WinLevel(4);

            // Back on the map, the avatar walks on to level 6 and the common dialog asks for the
            // survey (settings.json's showRateUsAfterLevel 5), with its picture.
            Assert.Equal("WorldMap|BottomAppHUD|AppHUD|CommonView", host.uiFlow.screenStack);
            var dialog = (CommonView)host.FindView("CommonView");
            Assert.Equal(texts.GetText("common_tips_survey_invite"), dialog.descLabels[0].text);
            Assert.True(dialog.messageView.activeSelf);
            Assert.Equal("rate_us", dialog.messageSprite.spriteName);

            // Its confirm opens the rate page (settings.json's rateUsURL; the engine stand-in
            // writes what it opens to the console), closes the dialog without starting level 6
            // and mails the survey's gift.
            var console = Console.Out;
            var log = new System.IO.StringWriter();
            Console.SetOut(log);
            try
            {
                Assert.True(host.Press("CommonView", "OnConfirmClick"));
            }
            finally
            {
                Console.SetOut(console);
            }
            Assert.Contains("Application.OpenURL: " + host.app.GetInstance<ISettings>().rateUsURL, log.ToString());
            Assert.Equal("WorldMap|BottomAppHUD|AppHUD", host.uiFlow.screenStack);
            Assert.StartsWith("survey_award&", Assert.Single(user.localMail));

            // Level 5 won again: its next opens the screen before level 6, no second survey.
            WinLevel(4);
            Assert.Equal("WorldMap|BottomAppHUD|AppHUD|PreStart", host.uiFlow.screenStack);
            Assert.Single(user.localMail);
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
