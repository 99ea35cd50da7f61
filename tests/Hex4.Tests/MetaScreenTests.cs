using System.IO;
using System.Linq;
using Alsanor.DeviceInfo;
using Alsanor.Hex4;
using Alsanor.Strange.Mediators;
using Hex4.Host;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace Hex4.Tests
{
    /// <summary>
    /// Screens of the world map on the real start: the gacha, the level unlock, the daily check-in,
    /// the settings, the invite code and the mini levels. Their mediators run on plain views that
    /// hold only the widgets the mediators and the pressed buttons touch (or every widget of the
    /// view, see Widgets).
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

        private ILocalizationService texts
        {
            get { return host.app.GetInstance<ILocalizationService>(); }
        }

        /// <summary>
        /// A screen's view as its prefab holds it (the widgets it does not get from the test
        /// empty, see Widgets), inactive until its screen shows it.
        /// </summary>
        private T Screen<T>(string screen) where T : WireableView
        {
            var screenObject = new GameObject(screen);
            screenObject.SetActive(false);
            var view = Widgets(screenObject.AddComponent<T>());
            view.viewId = host.uiFlow.screens[screen].prefabId;
            return view;
        }

        private void Mediate(IMediatableView view)
        {
            host.app.GetInstance<MediateViewSignal>().Dispatch(view);
        }

        private static GameObject[] Objects(string name, int count)
        {
            return Enumerable.Range(0, count).Select(i => new GameObject(name + i)).ToArray();
        }

        /// <summary>
        /// The gacha screen without the avatars' prefabs (Resources/Prefabs/Avatar/ID), which are
        /// not shipped: the drawn item's avatar is not drawn.
        /// </summary>
        private class GachaViewWithoutAvatars : GachaView, IGachaView
        {
            public new void RefreshAvatar(ICharacterInfo avatar, System.Collections.Generic.List<int> items, int miniID, IAvatarAnimation animation)
            {
            }
        }

        [Fact]
        public void AFirstCoinDrawGivesAFirstDrawItemOfThePoolAndTakesThePrice()
        {
            Start();
            new GameObject("Mask").AddComponent<NGUIMask>();
            var avatarItems = host.app.GetInstance<IAvatarItemDic>();
            var gacha = Screen<GachaViewWithoutAvatars>("Gacha");
            gacha.rateUpAvatars = new GameObject[0];
            gacha.rateUpThemes = new GameObject[0];
            Mediate(gacha);
            int price = host.app.GetInstance<IPricing>().gachaCoinCost;
            SetCoins(price + 20);
            Assert.False(user.gachaData.hasGachaData);

            // Shown to a player below level gacha_pool_open_60: the base pool at the coin price.
            host.Event("!ShowGacha");
            int pool = host.app.GetInstance<ISettings>().gacha_pool_index_1;
            Assert.Equal(pool, user.gachaData.currentGachaPoolID);
            Assert.Equal(price, gacha.cost);

            // The coin draw, once its animation is over: the view takes the price from its coins
            // and hands the draw to GachaMediator.OnGachaDone.
            gacha.isCurrencyGacha = true;
            gacha.StartGacha();
            host.Frames(2);

            var config = JObject.Parse(File.ReadAllText(Path.Combine(HeadlessHost.FindHostFolder(), "../../configs/gachaconfig.json")));
            var firstDraws = config["content"].Where(i => (int)i["theme_id"] == pool && (int)i["is_first"] == 1).Select(i => (int)i["item_id"]);
            int item = Assert.Single(user.gachaData.GetAllItems());
            Assert.Contains(item, firstDraws);
            Assert.Equal(20, user.coin);
            Assert.Contains(item, user.avatarData.GetItemIDOfAvatar(avatarItems.GetAvatarItemByID(item).GetAvatarID()));
            Assert.Equal(texts.GetText("gacha_get_new", avatarItems.GetAvatarItemByID(item).item_name), gacha.itemNameLabel.text);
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

        private static LangToggleSetButton LangButton(string lang)
        {
            var button = new GameObject(lang).AddComponent<LangToggleSetButton>();
            button.lang = lang;
            button.on = new GameObject("On");
            button.off = new GameObject("Off");
            return button;
        }

        [Fact]
        public void TheSettingsStartOnTheirBaseOpenTheirPanelsAndRefuseANameOnTheBlacklist()
        {
            Start();
            new GameObject("Mask").AddComponent<NGUIMask>();
            var settings = Screen<SettingsView>("Settings");
            settings.langToggleBtns = new[] { LangButton("en"), LangButton("jp") };
            Mediate(settings);

            // Shown, the view starts (it reads the blacklist) and brings up its base panel.
            host.Event("!ShowSettings");
            host.Frames(5);
            Assert.True(settings.baseNode.activeSelf);
            Assert.False(settings.RenameNode.activeSelf);
            Assert.StartsWith("Version ", settings.versionLabel.text);

            // The language panel, with the app's language toggled on; back, then the record panel.
            settings.SwitchToLang();
            host.Frames(30);
            Assert.True(settings.langOptionNode.activeSelf);
            Assert.Equal(new[] { true, false }, settings.langToggleBtns.Select(b => b.isToggle));
            settings.BackToBase();
            settings.SwitchTo(settings.RecordNode);
            host.Frames(30);
            Assert.True(settings.RecordNode.activeSelf);

            // The rename panel: a name that holds a word of Resources/Txt/blacklist.txt is refused
            // with the warning, and the input goes back to the player's name.
            settings.BackToBase();
            settings.SwitchTo(settings.RenameNode);
            host.Frames(30);
            Assert.True(settings.RenameNode.activeSelf);
            string name = user.userName;
            settings.nameInput.value = "The Admin";
            settings.OnConfirmRename();
            host.Frames(1);
            Assert.Contains("CommonView", host.uiFlow.screenStack);
            Assert.Equal(texts.GetText("bad_words_warning"), host.app.GetInstance<ICommonConfirm>().descLabel);
            Assert.Equal(name, settings.nameInput.value);
            host.Event("!Confirm");

            // Another name is taken, and kept as the player's when the settings close.
            settings.nameInput.value = "Polar Bear";
            settings.OnConfirmRename();
            host.Frames(30);
            settings.OnClose();
            host.Frames(30);
            Assert.Equal("Polar Bear", user.userName);
        }

        [Fact]
        public void TheInviteCodeOfAFriendIsTakenAsTheInvite()
        {
            Start();
            new GameObject("Mask").AddComponent<NGUIMask>();
            string me = DeviceId.uniqueIdentifier;
            Assert.Equal(200, (int)OtherPlayer("second-device", "friend/add", new JObject { { "fid", me } })["status"]);
            string code = (string)OtherPlayer("second-device", "invite/code", new JObject())["code"];

            var dialog = Screen<InviteCodeView>("InviteCode");
            Mediate(dialog);
            host.Event("!ShowInviteCode");
            dialog.codeInput.value = code;
            dialog.OnInviteCode();
            FramesUntil(() => host.uiFlow.screenStack.Contains("CommonView"), 60);

            Assert.Equal(texts.GetText("invite_tips_invite_success"), host.app.GetInstance<ICommonConfirm>().descLabel);
            Assert.True(user.IsInvited());
            Assert.Contains(user.localMail, mail => mail.StartsWith("be_invite_success"));
        }

        [Fact]
        public void AMiniLevelStartsFromItsScreenIsWonAndItsStarsGoToTheMiniData()
        {
            Start();
            var levels = host.app.GetInstance<Alsanor.Hex4.ILevelList>();

            // Past the home screen (its start ends the loading scene's handler), the map's corner of
            // mini 1 (WorldMapMediator.OnMiniLevelClick), then the mini level screen's start: the
            // mini's first run, level 1001 of configs/minicharinfo.json, opens its pre-start.
            FramesUntil(() => host.uiFlow.screenStack.EndsWith("|Intro"));
            host.Press("Intro", "OnStart");
            user.miniLevelData.currentMiniID = 1;
            host.Event("WorldMap!ShowMiniLevel");
            Assert.True(host.Press("MiniLevel", "OnStart"));
            Assert.Equal("WorldMap|BottomAppHUD|AppHUD|MiniPreStart", host.uiFlow.screenStack);
            Assert.Equal(1000, levels.currentLevelIndex);
            var preStart = (MiniPreStartView)host.FindView("MiniPreStart");
            Assert.Equal(texts.GetText("minivictory_title", "1"), preStart.titleLabel.text);
            Assert.Equal(new[] { true, false, false }, preStart.runNext.Select(o => o.activeSelf));

            // Its start: the heart flies, then the game loads; the game's prefab plays the level.
            Assert.True(host.Press("MiniPreStart", "OnStart"));
            FramesUntil(() => host.uiFlow.screenStack.EndsWith("|Start"), 200);
            Assert.EndsWith("|Start", host.uiFlow.screenStack);
            Commands.Seed(4);
            host.StartLevel(levels.currentLevelIndex);
            for (int i = 0; i < 20 && !host.uiFlow.screenStack.Contains("WonBanner"); i++)
            {
                Move move = host.game.GetInstance<IHint>().suggestedMove.move;
                host.Drag(move.origin, move.target);
            }
            host.ContinueAfterWin();

            Assert.Contains("MiniVictory", host.uiFlow.screenStack);
            Assert.True(user.miniLevelData.GetLevelStarByLevel(1000) >= 1);
            Assert.Single(user.miniLevelData.GetLevelScoresByID(1));
            Assert.Equal(0, user.GetStars(1000));
        }
    }
}
