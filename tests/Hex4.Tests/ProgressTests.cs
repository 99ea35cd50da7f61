using System;
using System.Linq;
using Alsanor.Hex4;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.iOS;
using Xunit;

namespace Hex4.Tests
{
    /// <summary>
    /// The player's progress on the real start: missions beside puzzle missions, the starting
    /// avatar, a change saved on the device only, and the local notifications.
    /// </summary>
    public class ProgressTests : RealRun
    {
        private IUser user
        {
            get { return host.app.GetInstance<IUser>(); }
        }

        [Fact]
        public void AfterWinningLevelOneTheMissionsAndThePuzzlePageShowTheirOwnProgress()
        {
            Start();
            host.StartLevel(0);
            for (int i = 0; i < 20 && !host.uiFlow.screenStack.Contains("WonBanner"); i++)
            {
                Move move = host.game.GetInstance<IHint>().suggestedMove.move;
                host.Drag(move.origin, move.target);
            }
            host.ContinueAfterWin();
            host.Victory();
            host.EndLevel();

            // mission_config.json: mission 2 clears 3 levels, mission 3 a boss level.
            Assert.Equal(1, user.missionData.GetMissionData(2));
            Assert.Equal(0, user.missionData.GetMissionData(3));

            // The puzzle page's piece 111 ("clear a level", goal 1), as PuzzlePic shows it.
            var pic = new GameObject("Pic").AddComponent<PuzzlePic>();
            pic.emptyNode = new GameObject("Empty");
            pic.goalLabel = new GameObject("Goal").AddComponent<UILabel>();
            pic.progressLabel = new GameObject("Progress").AddComponent<UILabel>();
            pic.tipNode = new GameObject("Tip");
            pic.tipLabel = new GameObject("TipLabel").AddComponent<UILabel>();
            pic.tipBt = new GameObject("TipButton");
            pic.newNode = new GameObject("New");
            pic.ta = pic.emptyNode.AddComponent<TweenAlpha>();
            IPuzzleMissionConfig mission = host.app.GetInstance<IPuzzleMissionConfigList>().GetPuzzleMission(111);
            pic.SetPic(mission, 111, true, false, host.app.GetInstance<ILocalizationService>(), user);
            Assert.Equal("1/1", pic.progressLabel.text);
        }

        [Fact]
        public void TheStartingAvatarIsOwnedAndIsChosenAgainAfterAnother()
        {
            Start();
            host.GMCommand("SetStars", "3,3,3");

            Assert.True(host.ChooseAvatar(1001));
            Assert.True(host.ChooseAvatar(CharacterConstants.CHARACTER_DEFAULT_ID_PENGUIN));
            Assert.Equal(CharacterConstants.CHARACTER_DEFAULT_ID_PENGUIN, user.avatarData.currentFightAvatarID);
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
