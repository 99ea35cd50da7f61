using System.IO;
using System.Linq;
using Alsanor.DeviceInfo;
using Alsanor.Hex4;
using Hex4.Host;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace Hex4.Tests
{
    /// <summary>
    /// Screens of the world map on the real start, opened on their events from their prefabs and
    /// pressed as a player does (host.Press; a button that hands an object of the screen to its
    /// method is called with that object): the gacha, the avatar screen, my page, the inbox, the
    /// settings, the invite code, the level unlock, the daily check-in, the bottom bar (with its
    /// mailbox and the missions' claim-all) and the mini levels.
    /// </summary>
    public class MetaScreenTests : RealRun
    {
        private void SetCoins(int coins)
        {
            user.HandleCoin(0, coins - user.coin, 0);
        }

        /// <summary>
        /// A coin draw on the gacha screen: the coin button, a tap on the machine, frames until
        /// the draw is in.
        /// </summary>
        private void DrawWithCoins()
        {
            SetCoins(host.app.GetInstance<IPricing>().gachaCoinCost);
            host.Event("!ShowGacha");
            Assert.True(host.Press("Gacha", "CurrencyGacha"));
            Assert.True(host.Press("Gacha", "TapSwfMC"));
            FramesUntil(() => user.gachaData.hasGachaData, 200);
        }

        [Fact]
        public void AFirstCoinDrawGivesAFirstDrawItemOfThePoolAndTakesThePrice()
        {
            StartAtHome();
            var avatarItems = host.app.GetInstance<IAvatarItemDic>();
            int price = host.app.GetInstance<IPricing>().gachaCoinCost;
            SetCoins(price + 20);
            Assert.False(user.gachaData.hasGachaData);

            // Shown to a player below level gacha_pool_open_60: the base pool at the coin price.
            host.Event("!ShowGacha");
            var gacha = (GachaView)host.FindView("Gacha");
            int pool = host.app.GetInstance<ISettings>().gacha_pool_index_1;
            Assert.Equal(pool, user.gachaData.currentGachaPoolID);
            Assert.Equal(price.ToString(), gacha.costLabel.text);

            // The coin button starts the machine; a tap on it plays the draw, which takes the
            // price when the capsule opens (the clip's skipFrame) and hands it to the mediator.
            Assert.True(host.Press("Gacha", "CurrencyGacha"));
            Assert.True(host.Press("Gacha", "TapSwfMC"));
            FramesUntil(() => user.gachaData.hasGachaData, 200);

            var config = JObject.Parse(File.ReadAllText(Path.Combine(HeadlessHost.FindHostFolder(), "../../configs/gachaconfig.json")));
            var firstDraws = config["content"].Where(i => (int)i["theme_id"] == pool && (int)i["is_first"] == 1).Select(i => (int)i["item_id"]);
            int item = Assert.Single(user.gachaData.GetAllItems());
            Assert.Contains(item, firstDraws);
            Assert.Equal(20, user.coin);
            Assert.Contains(item, user.avatarData.GetItemIDOfAvatar(avatarItems.GetAvatarItemByID(item).GetAvatarID()));
            Assert.Equal(texts.GetText("gacha_get_new", avatarItems.GetAvatarItemByID(item).item_name), gacha.itemNameLabel.text);
        }

        /// <summary>
        /// A player past level 2: the operator's SetStars, taken in by the map past the home
        /// screen and the opening story, restarts the app; then on the map past the home screen.
        /// </summary>
        private void StartPastLevel2()
        {
            StartPast("3,2");
        }

        [Fact]
        public void AfterTheLastStoryLevelTheMapsNextLevelIsNoMiniLevel()
        {
            StartPast("3,3,3,3,3,3");
            var levels = host.app.GetInstance<Alsanor.Hex4.ILevelList>();
            Assert.True(host.Press("WorldMap", "OnLevelClicked", "6"));
            Assert.Equal("WorldMap|BottomAppHUD|AppHUD", host.uiFlow.screenStack);
            Assert.NotEqual(6, levels.currentLevelIndex);
        }

        [Fact]
        public void ALockedLevelIsUnlockedWithTheCoinsOfItsLockConfigOnlyWhenThePlayerHasThemAndItsFirstWinOpensTheUnlockScreenOfTheCharacterItOpens()
        {
            StartPastLevel2();
            int? unlocked = null;
            host.app.GetInstance<UnlockLevelSignal>().AddListener(level => unlocked = level);

            // Level 3's node on the map is its lock (configs/level_lock.json: 500 coins): the level
            // doesn't start, the unlock dialog shows.
            Assert.Throws<System.InvalidOperationException>(() => host.StartLevel(2));
            var dialog = (LevelUnlockView)host.FindView("LevelUnlock");
            Assert.Equal("500", dialog.costCoinLabel.text);

            // 499 coins: the coin button opens the "not enough" panel; the coin panel's confirm
            // (coins spent meanwhile) spends nothing and closes the dialog.
            SetCoins(499);
            host.Press("LevelUnlock", "UnlockWithCoin");
            Assert.True(dialog.outOfNode.activeSelf);
            Assert.False(dialog.coinNode.activeSelf);
            host.Press("LevelUnlock", "ConfirUnlockWithCoin");
            Assert.Equal(499, user.coin);
            Assert.Null(unlocked);
            Assert.Equal("WorldMap|BottomAppHUD|AppHUD", host.uiFlow.screenStack);

            // 500 coins: the coin panel, then its confirm: the coins are spent and level 3 unlocks.
            SetCoins(500);
            host.PressLevelNode(3);
            host.Press("LevelUnlock", "UnlockWithCoin");
            dialog = (LevelUnlockView)host.FindView("LevelUnlock");
            Assert.True(dialog.coinNode.activeSelf);
            host.Press("LevelUnlock", "ConfirUnlockWithCoin");
            FramesUntil(() => unlocked != null, 60);
            Assert.Equal(3, unlocked);
            host.Frames(30);
            Assert.Equal(0, user.coin);
            Assert.Equal(3, user.max_lock_level);

            // Past the notice that the missions are open, once the map has shown the unlock (its
            // view takes no tap for 0.8 s after), the lock starts its level, which the hints and
            // the companion win.
            Assert.True(host.Press("CommonView", "OnConfirmClick"));
            Commands.Seed(7);
            host.StartLevel(2);
            Assert.Equal("level_3", host.game.GetInstance<ILevel>().name);
            for (int i = 0; i < 30 && host.uiFlow.screenStack == "Game|GameHUD" && host.phase == PhaseType.ReceivingInput; i++)
            {
                if (host.ActivateCompanion())
                {
                    host.Tap(host.game.GetInstance<IBoard>().GetIndex(3, 3));
                }
                PlayTheHints(1);
            }
            FramesUntil(() => host.uiFlow.screenStack.EndsWith("|Victory|ScoreRank"), 1000);
            Assert.True(host.Press("Victory", "OnNext"));

            // Back on the map, the unlock screen shows 1001 (unlock_level 3 in characterinfo.json).
            Assert.Contains("|AvatarUnlock", host.uiFlow.screenStack);
            Assert.Equal("1000_unlock", ((AvatarUnlockView)host.FindView("AvatarUnlock")).avatarName);
            Assert.True(user.avatarData.IsGotAvatar(1001));
        }

        [Fact]
        public void TheCheckInPopupChecksInTodayOnTheGameServerAndGivesTheDaysRewardOnce()
        {
            Start();

            // The world map found on the game server that today is not checked in yet, and opens
            // the popup: a frame for each day of configs/login_activity_config.json.
            user.hasCheckInDay = true;
            host.Event("!ShowPopupCheckIn");
            FramesUntil(() => !user.hasCheckInDay, 60);
            host.Frames(30);

            string today = System.DateTime.Now.AddHours(-3).ToString("yyyyMMdd");
            var checkIns = OtherPlayer(DeviceId.uniqueIdentifier, "checkin/list", new JObject())["content"];
            Assert.Equal(new[] { today }, checkIns.Select(d => (string)d));
            Assert.Equal(1, user.checkInCount);
            Assert.StartsWith("checkInActivity_1&", Assert.Single(user.localMail));
            var popup = (PopupCheckInView)host.FindView("PopupCheckIn");
            Assert.Equal(new[] { true, false }, popup.frameList.Take(2).Select(f => f.GetComponent<Animator>().enabled));

            // Opened again the same day: still one day, and no second reward.
            Assert.True(host.Press("PopupCheckIn", "CloseClicked"));
            Assert.DoesNotContain("PopupCheckIn", host.uiFlow.screenStack);
            host.Event("!ShowPopupCheckIn");
            Assert.Contains("PopupCheckIn", host.uiFlow.screenStack);
            host.Frames(30);
            Assert.Equal(1, user.checkInCount);
            Assert.Single(user.localMail);
        }

        [Fact]
        public void TheBottomBarsButtonsOpenTheirScreens()
        {
            // Past level 2: the gacha is open (unlock level 1), the puzzle book not yet (level 3),
            // so its button tells so in the common dialog.
            StartPastLevel2();
            var buttons = new[] { "OnSetting", "OnFriend", "OnBoostShop", "OnAvatar", "OnGacha", "OnPuzzle" };
            var screens = new[] { "Settings", "Rank", "BoostShop", "Avatar", "Gacha", "CommonView" };
            for (int i = 0; i < buttons.Length; i++)
            {
                Assert.True(host.Press("BottomAppHUD", buttons[i]));
                Assert.Equal("WorldMap|BottomAppHUD|AppHUD|" + screens[i], host.uiFlow.screenStack);
                host.Event("!ShowWorldMap");
            }

            // The missions button slides the bar's mission panel in.
            var bar = (BottomAppHUDView)host.FindView("BottomAppHUD");
            Assert.True(host.Press("MissionView", "OnMission"));
            Assert.True(bar.missionView.bg.activeSelf);
        }

        [Fact]
        public void AnOperatorsGiftIsAMailRowWithItsTextWhoseClaimPaysItOnceAndRemovesItAndTheClaimAllPaysTheRestOnce()
        {
            // The operator's AddCoin and AddCurrency, taken in by the map past the story: a
            // message each for the player, listed by the bottom bar's mailbox.
            StartAtHome();
            host.GMCommand("AddCoin", "50");
            host.GMCommand("AddCurrency", "7");
            PastTheStory();
            int coins = user.coin;
            int currency = user.currency;

            Assert.True(host.Press("MailView", "OnOpen"));
            var mailbox = (MailView)host.FindView("MailView");
            Assert.Equal(2, mailbox.mailGrid.GetComponentsInChildren<MailItem>().Length);
            MailItem row = Assert.Single(mailbox.mailGrid.GetComponentsInChildren<MailItem>(), mail => mail.desc_label.text == texts.GetText("mail_desc_AddCoin"));

            // The row's reward button pays it and shows what it gave; the row is gone.
            Assert.True(host.Press("MailView", "OnReceiveAward", "mailGrid/" + row.name));
            Assert.Equal(coins + 50, user.coin);
            Assert.True(host.Press("CommonView", "OnConfirmClick"));
            Assert.Single(mailbox.mailGrid.GetComponentsInChildren<MailItem>());

            // The "receive all" button pays the other gift, once, pressed twice in the same open
            // mailbox.
            Assert.True(host.Press("MailView", "OnAll"));
            Assert.Equal(currency + 7, user.currency);
            Assert.True(host.Press("MailView", "OnAll"));
            Assert.Equal(currency + 7, user.currency);
            Assert.Equal(coins + 50, user.coin);
        }

        [Fact]
        public void TheMissionsClaimAllListsTheReadyMissionsAwardsPaysEachOnceAndCloses()
        {
            // A first coin draw makes the daily mission "play the gacha" (mission_config.json 101,
            // a ticket) ready.
            StartAtHome();
            DrawWithCoins();
            host.Event("!ShowWorldMap");
            int tickets = user.gachaData.gachaTicket;

            // The mission panel opens on its daily tab; its claim-all shows the award list.
            var missions = ((BottomAppHUDView)host.FindView("BottomAppHUD")).missionView;
            Assert.True(host.Press("MissionView", "OnMission"));
            Assert.True(missions.getAllBt.activeSelf);
            Assert.True(host.Press("MissionView", "GetAllAward"));
            Assert.Equal("WorldMap|BottomAppHUD|AppHUD|MissionAward", host.uiFlow.screenStack);
            var awards = (MissionAwardView)host.FindView("MissionAward");
            MissionRewardItem award = Assert.Single(awards.rewardGrid.GetComponentsInChildren<MissionRewardItem>());
            Assert.Equal(texts.GetText("mission_name_101"), award.desc.text);
            Assert.Equal(tickets + 1, user.gachaData.gachaTicket);
            // Paid, the mission is no longer ready: the claim-all button hides.
            Assert.False(missions.getAllBt.activeSelf);

            // Close returns to the map, the list gone with its screen.
            Assert.True(host.Press("MissionAward", "Close"));
            FramesUntil(() => host.uiFlow.screenStack == "WorldMap|BottomAppHUD|AppHUD", 60);
            Assert.Null(host.FindView("MissionAward"));
            // The panel closed by its button hides its background half a second later.
            Assert.True(host.Press("MissionView", "OnMission"));
            Assert.False(missions.bg.activeSelf);
        }

        [Fact]
        public void WithoutFacebookThePlayerStartsWithNoIdentityAndASignInFromTheSettingsEndsLoggedOut()
        {
            StartAtHome();
            var facebook = host.app.GetInstance<IFacebookService>();
            var identity = host.app.GetInstance<ISocialIdentityService>();
            Assert.Equal(FacebookState.LoggedOut, facebook.state);
            Assert.True(string.IsNullOrEmpty(facebook.userId));
            Assert.False(identity.IsLoggedIn());
            var statuses = new System.Collections.Generic.List<SocialIdentityService.LoginState>();
            host.app.GetInstance<SocialIDLoginStatusChangedSignal>().AddListener(statuses.Add);
            host.Event("!ShowSettings");

            // Facebook's button only tells that Facebook is not available.
            Assert.True(host.Press("Settings", "OnLoginFacebook"));
            Assert.EndsWith("|Settings|CommonView", host.uiFlow.screenStack);
            Assert.Equal(texts.GetText("common_tips_facebook_unavaliable"), host.app.GetInstance<ICommonConfirm>().descLabel);
            Assert.Equal(FacebookState.LoggedOut, facebook.state);
            Assert.True(host.Press("CommonView", "OnConfirmClick"));
            Assert.EndsWith("|Settings", host.uiFlow.screenStack);

            // The sign-in button asks first; its confirm validates the identities (again: the
            // start's validation is over by now), and with no platform sign-in the player stays
            // logged out.
            Assert.True(host.Press("Settings", "OnGPGCLogin"));
            Assert.EndsWith("|Settings|CommonView", host.uiFlow.screenStack);
            statuses.Clear();
            Assert.True(host.Press("CommonView", "OnConfirmClick"));
            FramesUntil(() => statuses.Count > 0, 60);

            Assert.Equal(new[] { SocialIdentityService.LoginState.LoggedOut }, statuses);
            Assert.False(identity.IsLoggedIn());
            Assert.Equal(FacebookState.LoggedOut, facebook.state);
        }

        [Fact]
        public void TheSettingsStartOnTheirBaseOpenTheirPanelsAndRefuseANameOnTheBlacklist()
        {
            StartAtHome();

            // Shown, the view starts (it reads the blacklist) and brings up its base panel.
            host.Event("!ShowSettings");
            host.Frames(5);
            var settings = (SettingsView)host.FindView("Settings");
            Assert.True(settings.baseNode.activeSelf);
            Assert.False(settings.RenameNode.activeSelf);
            Assert.StartsWith("Version ", settings.versionLabel.text);

            // The language panel, with the app's language toggled on; back to the base.
            Assert.True(host.Press("Settings", "SwitchToLang"));
            Assert.True(settings.langOptionNode.activeSelf);
            Assert.Equal(new[] { true, false, false }, settings.langToggleBtns.Select(b => b.isToggle));
            Assert.True(host.Press("Settings", "BackToBase"));

            // The rename panel (its button hands the panel to SwitchToWithAudio): a name that
            // holds a word of Resources/Txt/blacklist.txt is refused with the warning, and the
            // input goes back to the player's name.
            settings.SwitchToWithAudio(settings.RenameNode);
            host.Frames(30);
            Assert.True(settings.RenameNode.activeSelf);
            string name = user.userName;
            settings.nameInput.value = "The Admin";
            Assert.True(host.Press("Settings", "OnConfirmRename"));
            Assert.EndsWith("|Settings|CommonView", host.uiFlow.screenStack);
            Assert.Equal(texts.GetText("bad_words_warning"), host.app.GetInstance<ICommonConfirm>().descLabel);
            Assert.Equal(name, settings.nameInput.value);
            Assert.True(host.Press("CommonView", "OnConfirmClick"));

            // Another name is taken, and kept as the player's when the settings close.
            settings.nameInput.value = "Polar Bear";
            Assert.True(host.Press("Settings", "OnConfirmRename"));
            Assert.Equal("Polar Bear", settings.nameLabel.text);
            Assert.True(host.Press("Settings", "OnClose"));
            Assert.DoesNotContain("Settings", host.uiFlow.screenStack);
            Assert.Equal("Polar Bear", user.userName);
        }

        [Fact]
        public void TheInviteCodeOfAFriendIsTakenAsTheInvite()
        {
            StartAtHome();
            string me = DeviceId.uniqueIdentifier;
            Assert.Equal(200, (int)OtherPlayer("second-device", "friend/add", new JObject { { "fid", me } })["status"]);
            string code = (string)OtherPlayer("second-device", "invite/code", new JObject())["code"];

            host.Event("!ShowInviteCode");
            ((InviteCodeView)host.FindView("InviteCode")).codeInput.value = code;
            Assert.True(host.Press("InviteCode", "OnInviteCode"));
            FramesUntil(() => host.uiFlow.screenStack.Contains("CommonView"), 60);

            Assert.Equal(texts.GetText("invite_tips_invite_success"), host.app.GetInstance<ICommonConfirm>().descLabel);
            Assert.True(user.IsInvited());
            Assert.Contains(user.localMail, mail => mail.StartsWith("be_invite_success"));
        }

        [Fact]
        public void ADrawnCharacterShowsItsItemsAndIsMadeTheFighterFromTheAvatarScreenAndTheStartingOneAfterIt()
        {
            // Past the story, the map has added the characters that the player starts with.
            StartAtHome();
            PastTheStory();
            DrawWithCoins();
            int item = user.gachaData.GetAllItems()[0];
            int drawn = host.app.GetInstance<IAvatarItemDic>().GetAvatarItemByID(item).GetAvatarID();
            Assert.NotEqual(drawn, user.avatarData.currentFightAvatarID);
            Assert.True(host.Press("Gacha", "OnCancel"));

            // The avatar screen opens on the fighter's type; the drawn character's tab (the tab
            // hands itself to OnAvatarTab) shows it with a filled slot for each of its items and
            // no other (characterinfo.json), the drawn one owned, and Fight makes it the fighter.
            host.Event("!ShowAvatar");
            var avatars = (AvatarView)host.FindView("Avatar");
            avatars.OnAvatarTab(avatars.avatarTabBar.Single(tab => tab.name == user.avatarData.GetAvatarType(drawn).ToString()));
            Assert.Equal(host.app.GetInstance<ICharacterInfoList>().GetCharacterByID(drawn).getItemsID(), avatars.avatarItems.Where(slot => slot.gameObject.activeSelf).Select(slot => slot.id));
            Assert.Equal(new[] { item }, avatars.avatarItems.Where(slot => slot.isGotItem).Select(slot => slot.id));
            Assert.True(host.Press("Avatar", "OnFight"));

            Assert.Equal(drawn, user.avatarData.currentFightAvatarID);
            Assert.DoesNotContain("Avatar", host.uiFlow.screenStack);

            // Then the starting penguin, on its tab: it is owned, and fights again.
            FramesUntil(() => !NGUIMask.CurrentInstance.isLocked);
            Assert.True(host.Press("BottomAppHUD", "OnAvatar"));
            Assert.True(host.Press("Avatar", "OnAvatarTab", "3000"));
            Assert.True(host.Press("Avatar", "OnSelectAvatar", "ScrollView/avatarGrid/" + CharacterConstants.CHARACTER_DEFAULT_ID_PENGUIN));
            Assert.True(((AvatarView)host.FindView("Avatar")).fightBtn.enabled);
            Assert.True(host.Press("Avatar", "OnFight"));
            Assert.Equal(CharacterConstants.CHARACTER_DEFAULT_ID_PENGUIN, user.avatarData.currentFightAvatarID);
            Assert.DoesNotContain("Avatar", host.uiFlow.screenStack);
        }

        [Fact]
        public void MyPageOpensOnItsEventItsPlacedItemsBringTheirCharacterWithARecipeThatThePageAndTheRecipeBookPlay()
        {
            StartAtHome();
            // An operator's gift of the two items of configs/mp_recipe.json's recipe 1 (character
            // 1001 on background 1), taken in by the map.
            host.GMCommand("AddItem", "100101");
            host.GMCommand("AddItem", "100102");
            PastTheStory();

            // The item button lists the items; the two picked (each row hands itself to
            // OnClickItem) and saved are placed on the page and kept.
            host.Event("!ShowMypage");
            Assert.EndsWith("|Mypage", host.uiFlow.screenStack);
            Assert.True(host.Press("Mypage", "OnEditItem"));
            var page = (MypageView)host.FindView("Mypage");
            foreach (var row in page.GetComponentsInChildren<MyPage_UI_Item>().Where(r => r.itemID == 100101 || r.itemID == 100102))
            {
                page.OnClickItem(row);
            }
            Assert.True(host.Press("Mypage", "OnItemSave"));
            Assert.Equal(new[] { 100101, 100102 }, MypageMediater.LoadIntList(MypageMediater.ITEMS_KEY).OrderBy(i => i));

            // On the next visit the items bring 1001 with the recipe's marker: tapped, the recipe
            // plays full screen and pays its prize (500 coins).
            Assert.True(host.Press("Mypage", "OnBack"));
            host.Event("!ShowMypage");
            page = (MypageView)host.FindView("Mypage");
            var marker = page.GetComponentsInChildren<MypageRecipeData>().Single();
            Assert.Equal(1, marker.recipeID);
            int coins = user.coin;
            page.OnClickRecipe(marker);
            host.Frames(HeadlessHost.PressFrames);
            Assert.EndsWith("|Mypage|MypageRecipeAni|CommonView", host.uiFlow.screenStack);
            Assert.Equal(coins + 500, user.coin);
            Assert.True(host.Press("CommonView", "OnConfirmClick"));
            Assert.True(host.Press("MypageRecipeAni", "OnCancel"));
            Assert.EndsWith("|Mypage", host.uiFlow.screenStack);

            // The recipe book lists the background's recipes; the seen one plays again.
            Assert.True(host.Press("Mypage", "OnRecipe"));
            Assert.EndsWith("|Mypage|MypageRecipe", host.uiFlow.screenStack);
            var book = (MypageRecipeView)host.FindView("MypageRecipe");
            book.OnClickRecipe(book.grid.GetComponentsInChildren<MyPage_Recipe_Item>().Single(r => r.recipeID == 1));
            host.Frames(HeadlessHost.PressFrames);
            Assert.EndsWith("|Mypage|MypageRecipe|MypageRecipeAni", host.uiFlow.screenStack);
            Assert.True(host.Press("MypageRecipeAni", "OnCancel"));
            Assert.True(host.Press("MypageRecipe", "OnCancel"));
            Assert.True(host.Press("Mypage", "OnBack"));
            Assert.DoesNotContain("Mypage", host.uiFlow.screenStack);
        }

        [Fact]
        public void TheInboxShowsAFacebookGiftAndAcceptingItThanksTheSender()
        {
            // A Facebook stand-in of the test's own: one life sent by a friend waits in the
            // player's requests.
            var calls = new System.Collections.Generic.List<string>();
            FacebookService.server = (route, request) =>
            {
                calls.Add(route + " " + request);
                if (route == "login")
                {
                    return "{\"user_id\": \"fb1\", \"access_token\": \"token\"}";
                }
                if (route == "graph/get" && request.Contains("/me/apprequests"))
                {
                    return "{\"data\": [{\"id\": \"r1\", \"from\": {\"id\": \"fb2\", \"first_name\": \"Kuma\"}, \"data\": \"{\\\"type\\\": \\\"send_life\\\"}\"}]}";
                }
                return route == "apprequests/send" ? "{\"to\": [\"fb2\"]}" : "{}";
            };
            try
            {
                StartAtHome();
                host.app.GetInstance<IFacebookService>().Login();
                FramesUntil(() => host.app.GetInstance<IFacebookService>().requestService.availableRequestCount > 0, 60);

                host.Event("!ShowInbox");
                var message = host.FindView("Inbox").GetComponentInChildren<MessageView>();
                Assert.Equal(texts.GetText("ui_message_label_send_life", "Kuma"), message.header.text);

                // Accepting takes the life, thanks the sender and deletes the request; with no
                // request left the inbox closes.
                Assert.True(host.Press("Inbox", "OnAccept"));
                Assert.Contains(calls, call => call.StartsWith("graph/delete") && call.Contains("/r1"));
                Assert.Contains(calls, call => call.StartsWith("apprequests/send") && call.Contains("thanks_for_life"));
                Assert.DoesNotContain("Inbox", host.uiFlow.screenStack);
            }
            finally
            {
                FacebookService.server = null;
            }
        }

        [Fact]
        public void AMiniLevelStartsFromItsScreenIsWonAndItsStarsGoToTheMiniData()
        {
            // Five levels reached with nine stars; mini 1 (configs/minicharinfo.json) needs ten.
            // The map's corner of mini 1 (its button, OnMiniLevelClick) tells so and opens nothing.
            StartPast("3,0,3,3,0");
            var levels = host.app.GetInstance<Alsanor.Hex4.ILevelList>();
            var corner = (WorldMapMiniLevelView)host.FindView("WorldMapMiniLevelView");
            Assert.True(host.Press("WorldMapMiniLevelView", "OnMiniLevelClick"));
            host.Frames(31);
            Assert.Equal(texts.GetText("mini_board_remain_text", "10"), corner.label.text);
            Assert.True(corner.tip.activeSelf);
            Assert.Equal("WorldMap|BottomAppHUD|AppHUD", host.uiFlow.screenStack);

            // Level 2 won (the hints' moves) brings them past ten: the corner opens, and two seconds
            // later shows the mini level screen, whose start opens the pre-start of the mini's
            // first run, level 1001.
            Commands.Seed(4);
            WinLevel(1);
            Assert.True(host.Press("WorldMapMiniLevelView", "OnMiniLevelClick"));
            Assert.Equal("WorldMap|BottomAppHUD|AppHUD", host.uiFlow.screenStack);
            host.Frames(31);
            Assert.Equal("WorldMap|BottomAppHUD|AppHUD|MiniLevel", host.uiFlow.screenStack);
            Assert.True(host.Press("MiniLevel", "OnStart"));
            Assert.Equal("WorldMap|BottomAppHUD|AppHUD|MiniPreStart", host.uiFlow.screenStack);
            Assert.Equal(1000, levels.currentLevelIndex);
            var preStart = (MiniPreStartView)host.FindView("MiniPreStart");
            Assert.Equal(texts.GetText("minivictory_title", "1"), preStart.titleLabel.text);
            Assert.Equal(new[] { true, false, false }, preStart.runNext.Select(o => o.activeSelf));

            // Its start: the heart flies, then the start screen loads the game and begins the
            // level; the hint's moves win it, and the won banner goes on by itself to the mini
            // victory.
            Commands.Seed(4);
            Assert.True(host.Press("MiniPreStart", "OnStart"));
            FramesUntil(() => host.uiFlow.screenStack == "Game|GameHUD" && host.phase == PhaseType.ReceivingInput, 1000);
            Assert.Equal("level_1001", host.game.GetInstance<ILevel>().name);
            PlayTheHints();
            Assert.Equal("Game|GameHUD|WonBanner", host.uiFlow.screenStack);
            FramesUntil(() => host.uiFlow.screenStack.Contains("MiniVictory"), 1000);

            Assert.Contains("MiniVictory", host.uiFlow.screenStack);
            Assert.True(user.miniLevelData.GetLevelStarByLevel(1000) >= 1);
            Assert.Single(user.miniLevelData.GetLevelScoresByID(1));
            Assert.Equal(0, user.GetStars(1000));

            // Its quit button leaves the level for the map.
            Assert.True(host.Press("MiniVictory", "OnQuit"));
            Assert.Equal("WorldMap|BottomAppHUD|AppHUD", host.uiFlow.screenStack);
        }
    }
}
