using System.IO;
using System.Linq;
using Alsanor.DeviceInfo;
using Alsanor.Hex4;
using Alsanor.Strange.Mediators;
using Hex4.Host;
using Newtonsoft.Json.Linq;
using Pitaya.Services;
using UnityEngine;
using Xunit;

namespace Hex4.Tests
{
    /// <summary>
    /// Screens of the world map on the real start: the gacha, the level unlock, the daily check-in
    /// and the settings' sign-in. Their mediators run on plain views that hold only the widgets
    /// the mediators and the pressed buttons touch.
    /// </summary>
    public class MetaScreenTests : RealRun
    {
        private IUser user
        {
            get { return host.app.GetInstance<IUser>(); }
        }

        private void SetCoins(int coins)
        {
            user.HandleCoin(0, coins - user.coin, 0);
        }

        private static UILabel Label(string name)
        {
            return new GameObject(name).AddComponent<UILabel>();
        }

        [Fact]
        public void AFirstCoinDrawGivesAFirstDrawItemOfThePoolAndTakesThePrice()
        {
            Start();
            var gachaItems = host.app.GetInstance<IGachaItemDic>();
            var avatarItems = host.app.GetInstance<IAvatarItemDic>();

            // The gacha screen's refresh (GachaMediator.RefreshView): the base pool for a player
            // below level gacha_pool_open_60, and the coin price.
            int pool = host.app.GetInstance<ISettings>().gacha_pool_index_1;
            user.gachaData.currentGachaPoolID = pool;
            int price = host.app.GetInstance<IPricing>().gachaCoinCost;
            SetCoins(price + 20);
            Assert.False(user.gachaData.hasGachaData);

            // The draw, as GachaMediator.OnGachaDone takes it on (its view needs the avatars'
            // prefabs): the view has taken the price from its coins; the first draw picks one of
            // the pool's first-draw items, adds it, rebuilds the avatars, and the user's coins are
            // spent down to the view's.
            int viewCoins = user.coin - price;
            int item = gachaItems.GetFirstGachItem(pool).item_id;
            user.gachaData.AddGachaItemOfPool(pool, item);
            host.app.GetInstance<UpdateGachaDataSignal>().Dispatch();
            host.app.GetInstance<IPitayaService>().syncEcnomicLaw(user.HandleCoin(0, viewCoins - user.coin, 0), "Gacha", null);

            var config = JObject.Parse(File.ReadAllText(Path.Combine(HeadlessHost.FindHostFolder(), "../../configs/gachaconfig.json")));
            var firstDraws = config["content"].Where(i => (int)i["theme_id"] == pool && (int)i["is_first"] == 1).Select(i => (int)i["item_id"]);
            Assert.Contains(item, firstDraws);
            Assert.Equal(20, user.coin);
            Assert.Equal(new[] { item }, user.gachaData.GetAllItems());
            Assert.Contains(item, user.avatarData.GetItemIDOfAvatar(avatarItems.GetAvatarItemByID(item).GetAvatarID()));
        }

        private static GameObject Panel(string name)
        {
            var panel = new GameObject(name);
            panel.AddComponent<Animator>();
            return panel;
        }

        [Fact]
        public void ALockedLevelIsUnlockedWithTheCoinsOfItsLockConfigOnlyWhenThePlayerHasThem()
        {
            Start();
            // The UI root's input mask, which the dialog's buttons lock.
            new GameObject("Mask").AddComponent<NGUIMask>();
            int? unlocked = null;
            host.app.GetInstance<UnlockLevelSignal>().AddListener(level => unlocked = level);

            // The world map reaches the lock of level 3 (configs/level_lock.json: 500 coins) and
            // opens the unlock dialog.
            var dialog = new GameObject("LevelUnlock").AddComponent<LevelUnlockView>();
            dialog.viewId = host.uiFlow.screens["LevelUnlock"].prefabId;
            dialog.costFPLabel = Label("CostFP");
            dialog.costCoinLabel = Label("CostCoin");
            dialog.totalFPLabel = new[] { Label("TotalFP") };
            dialog.confirmFPLabel = Label("ConfirmFP");
            dialog.confirmCoinLabel = Label("ConfirmCoin");
            dialog.outOfTitle = Label("OutOfTitle");
            dialog.outOfDesc = Label("OutOfDesc");
            dialog.startNode = Panel("Start");
            dialog.fpNode = Panel("FP");
            dialog.coinNode = Panel("Coin");
            dialog.outOfNode = Panel("OutOf");
            host.app.GetInstance<MediateViewSignal>().Dispatch(dialog);
            host.app.GetInstance<IUIState>().unlockLevel.currentUnlockLevel = 3;
            host.Event("!ShowLevelUnlock");
            Assert.Equal("500", dialog.costCoinLabel.text);

            // 499 coins: the coin button opens the "not enough" panel; the coin panel's confirm
            // (coins spent meanwhile) spends nothing and closes the dialog.
            SetCoins(499);
            dialog.UnlockWithCoin();
            host.Frames(30);
            Assert.True(dialog.outOfNode.activeSelf);
            Assert.False(dialog.coinNode.activeSelf);
            dialog.ConfirUnlockWithCoin();
            host.Frames(30);
            Assert.Equal(499, user.coin);
            Assert.Null(unlocked);
            Assert.DoesNotContain("LevelUnlock", host.uiFlow.screenStack);

            // 500 coins: the coin panel, then its confirm: the coins are spent and level 3 unlocks.
            SetCoins(500);
            host.Event("!ShowLevelUnlock");
            dialog.UnlockWithCoin();
            host.Frames(30);
            Assert.True(dialog.coinNode.activeSelf);
            dialog.ConfirUnlockWithCoin();
            FramesUntil(() => unlocked != null, 60);
            Assert.Equal(3, unlocked);
            Assert.Equal(0, user.coin);
            Assert.DoesNotContain("LevelUnlock", host.uiFlow.screenStack);
        }

        [Fact]
        public void TheCheckInPopupChecksInTodayOnTheGameServerAndGivesTheDaysRewardOnce()
        {
            Start();
            // The popup, inactive until its screen shows it: a frame of widgets for each day of
            // configs/login_activity_config.json.
            var popupObject = new GameObject("PopupCheckIn");
            popupObject.SetActive(false);
            var popup = popupObject.AddComponent<PopupCheckInView>();
            popup.viewId = host.uiFlow.screens["PopupCheckIn"].prefabId;
            popup.closeGO = new GameObject("Close");
            popup.timeLimit = Label("TimeLimit");
            int days = host.app.GetInstance<ILoginActivityConfigList>().LoginActivityConfigs.Count;
            popup.frameList = new CheckInFrame[days];
            for (int i = 0; i < days; i++)
            {
                var frame = new GameObject("Day" + i).AddComponent<CheckInFrame>();
                frame.frontSprite = new GameObject("Front").AddComponent<UISprite>();
                frame.clearAnimSprite = new GameObject("Clear").AddComponent<UISprite>();
                frame.iconSprite = new GameObject("Icon").AddComponent<UISprite>();
                frame.numLabel = Label("Num");
                popup.frameList[i] = frame;
            }
            host.app.GetInstance<MediateViewSignal>().Dispatch(popup);

            // The world map found on the game server that today is not checked in yet, and opens
            // the popup.
            user.hasCheckInDay = true;
            host.Event("!ShowPopupCheckIn");
            FramesUntil(() => !user.hasCheckInDay, 60);

            string today = System.DateTime.Now.AddHours(-3).ToString("yyyyMMdd");
            var checkIns = OtherPlayer(DeviceId.uniqueIdentifier, "checkin/list", new JObject())["content"];
            Assert.Equal(new[] { today }, checkIns.Select(d => (string)d));
            Assert.Equal(1, user.checkInCount);
            Assert.StartsWith("checkInActivity_1&", Assert.Single(user.localMail));

            // Opened again the same day: still one day, and no second reward.
            popup.CloseClicked();
            host.Frames(2);
            Assert.DoesNotContain("PopupCheckIn", host.uiFlow.screenStack);
            host.Event("!ShowPopupCheckIn");
            Assert.Contains("PopupCheckIn", host.uiFlow.screenStack);
            host.Frames(30);
            Assert.Equal(1, user.checkInCount);
            Assert.Single(user.localMail);
        }

        [Fact]
        public void WithoutFacebookThePlayerStartsWithNoIdentityAndASignInFromTheSettingsEndsLoggedOut()
        {
            Start();
            var facebook = host.app.GetInstance<IFacebookService>();
            var identity = host.app.GetInstance<ISocialIdentityService>();
            Assert.Equal(FacebookState.LoggedOut, facebook.state);
            Assert.True(string.IsNullOrEmpty(facebook.userId));
            Assert.False(identity.IsLoggedIn());
            var statuses = new System.Collections.Generic.List<SocialIdentityService.LoginState>();
            host.app.GetInstance<SocialIDLoginStatusChangedSignal>().AddListener(statuses.Add);

            // The settings screen's sign-in buttons (the screen itself held inactive: only the
            // buttons' paths are wanted here).
            new GameObject("Mask").AddComponent<NGUIMask>();
            var settingsObject = new GameObject("Settings");
            settingsObject.SetActive(false);
            var settings = settingsObject.AddComponent<SettingsView>();
            host.app.GetInstance<MediateViewSignal>().Dispatch(settings);

            // Facebook's button only tells that Facebook is not available.
            settings.OnLoginFacebook();
            host.Frames(1);
            Assert.Contains("CommonView", host.uiFlow.screenStack);
            Assert.Equal(FacebookState.LoggedOut, facebook.state);
            host.Event("!Confirm");
            Assert.DoesNotContain("CommonView", host.uiFlow.screenStack);

            // The sign-in button asks first; its confirm (the common view runs the context's
            // callback) validates the identities, and with no platform sign-in the player stays
            // logged out.
            settings.OnGPGCLogin();
            host.Frames(1);
            Assert.Contains("CommonView", host.uiFlow.screenStack);
            host.app.GetInstance<ICommonConfirm>().callback();
            FramesUntil(() => statuses.Count > 0, 60);

            Assert.Equal(new[] { SocialIdentityService.LoginState.LoggedOut }, statuses);
            Assert.False(identity.IsLoggedIn());
            Assert.Equal(FacebookState.LoggedOut, facebook.state);
        }
    }
}
