/*
 * Checks the app's services end to end on the real start. Each test starts a RealHost through
 * RealRun and drives it with presses, events and frames. It talks to the objects in Servers
 * directly, to set up what the app should find or to read back what it sent. Several tests change
 * a shared setting (PurchasesPaid, ConfigsFolder, Tracking.sender, Log.OnLog) and restore it in a
 * finally block, so a later test never starts with it changed.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Alsanor.DeviceInfo;
using Alsanor.Hex4;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Hex4.Tests
{
    /// <summary>
    /// The app's services on the real start, against the server stand-ins: the store, the game
    /// server (mail, friends, logs), tracking, the texts of the languages and the configs.
    /// </summary>
    public class RealMetaTests : RealRun
    {
        /// <summary>
        /// Uid under which OtherPlayer sends its requests, so the heart mail and the friend request
        /// come from a player other than this device's DeviceId.uniqueIdentifier.
        /// </summary>
        private const string SecondDevice = "second-device";

        [Fact]
        public void ACurrencyPurchaseTheStoreLeavesUnpaidAddsNothingAndAPaidOneAddsThePackage()
        {
            // StartAtHome and then PastTheStory leave a new player on the map with no screen over
            // it, so the top bar can be pressed later.
            StartAtHome();
            PastTheStory();
            var payment = host.app.GetInstance<IPaymentService>();
            CurrencyPackage package = host.app.GetInstance<IPricing>().packages[0];
            // Nullable so the waits can tell "no answer yet" from either result; it is set back to
            // null before the second purchase for the same reason.
            PaymentService.PurchaseResult? result = null;
            host.app.GetInstance<PurchaseFinishedSignal>().AddListener((r, id) => result = r);
            int currency = user.currency;

            // With PurchasesPaid false, the store finishes this purchase as Failed and the
            // currency must stay as it was.
            payment.Buy(package.productIdentifier);
            FramesUntil(() => result != null);
            Assert.Equal(PaymentService.PurchaseResult.Failed, result);
            Assert.Equal(currency, user.currency);

            // Paid purchases are on only around the second Buy. The finally turns them off even if
            // the Buy or the wait throws.
            Servers.AppStore.PurchasesPaid = true;
            try
            {
                result = null;
                payment.Buy(package.productIdentifier);
                FramesUntil(() => result != null);
            }
            finally
            {
                Servers.AppStore.PurchasesPaid = false;
            }
            Assert.Equal(PaymentService.PurchaseResult.Success, result);
            // The currency grows by exactly amountGained: 100 before and an amountGained of 50
            // give 150.
            Assert.Equal(currency + package.amountGained, user.currency);

            // The top bar's coin button, the first coin package: its dialog asks for the price in
            // gems, and its confirm pays it for the coins.
            CoinPackage coins = host.app.GetInstance<IPricing>().coinPackages[0];
            currency = user.currency;
            int coin = user.coin;
            Assert.True(host.Press("AppHUD", "OnAddCoin"));
            Assert.True(host.Press("AddCurrencyListItemView", "OnClick"));
            Assert.Equal(texts.GetText("code_buycoin_text", coins.price, coins.amountGained + coins.subGained), ((CommonView)host.FindView("CommonView")).descLabels[0].text);
            Assert.True(host.Press("CommonView", "OnConfirmClick"));
            // The confirm takes the price from currency and adds both coin amounts. A price of 20
            // with 1000 plus 200 coins lowers currency by 20 and raises coins by 1200.
            Assert.Equal(currency - coins.price, user.currency);
            Assert.Equal(coin + coins.amountGained + coins.subGained, user.coin);
        }

        [Fact]
        public void AHeartMailFromAnotherPlayerIsListedAndReceivingItAddsEnergy()
        {
            Start();
            // This local hides the base class's user property; it reads the same instance from the
            // app.
            var user = host.app.GetInstance<IUser>();
            string me = DeviceId.uniqueIdentifier;
            // The heart goes from SecondDevice to this device's id; status 200 is the server's
            // accepted answer.
            Assert.Equal(200, (int)OtherPlayer(SecondDevice, "mail/send", new JObject { { "type", "heart" }, { "fids", me }, { "num", 1 } })["status"]);
            int energy = user.energy;

            // The bottom bar's mailbox, opened, then its "receive all" button.
            Assert.True(host.Press("MailView", "OnOpen"));
            var mailbox = (MailView)host.FindView("MailView");
            // The mailbox count arrives some frames after opening, so the wait stops once it reads
            // "1". The assert after it fails if that never happened within 300 frames.
            FramesUntil(() => mailbox.mailNumLabel.text == "1");
            Assert.Equal("1", mailbox.mailNumLabel.text);

            Assert.True(host.Press("MailView", "OnAll"));
            // Energy must rise by exactly the one heart within 30 frames, and the server must then
            // count no mail left for this player.
            FramesUntil(() => user.energy != energy, 30);
            Assert.Equal(energy + 1, user.energy);
            Assert.Equal(0, (int)OtherPlayer(me, "mail/count", new JObject())["count"]);
        }

        [Fact]
        public void AnotherPlayerWhoAddsThisOneShowsInTheFriendList()
        {
            // Another player, with more stars than this new one, adds him as a friend.
            StartAtHome();
            PastTheStory();
            // The sync gives the other player a name and 9 stars before the friend request, so the
            // ranking has a row to order and label.
            OtherPlayer(SecondDevice, "player/sync", new JObject { { "name", "Second" }, { "total_stars", 9 } });
            Assert.Equal(200, (int)OtherPlayer(SecondDevice, "friend/add", new JObject { { "fid", DeviceId.uniqueIdentifier } })["status"]);

            // The bottom bar's friend button: the ranking lists him first, with his stars, the
            // first crown and a heart to send him (none sent yet), above the player's own row.
            Assert.True(host.Press("BottomAppHUD", "OnFriend"));
            RankItemView[] rows = ((RankView)host.FindView("Rank")).grid.GetComponentsInChildren<RankItemView>();
            // The rows come in ranking order: the player with more stars first, this player's own
            // row second, and no other rows.
            Assert.Equal(new[] { "Second", user.userName }, rows.Select(r => r.UserName.text));
            Assert.Equal("9", rows[0].StarNum.text);
            Assert.True(rows[0].crown1.gameObject.activeSelf);
            Assert.True(rows[0].send_heart_btn.gameObject.activeSelf);
        }

        [Fact]
        public void ALevelStartIsTrackedAndLoggedToTheGameServer()
        {
            Start();
            var events = new List<string>();
            // Each tracked event is kept in the list as its JSON string. The sender is set back to
            // null in finally so later runs don't add to this list.
            Alsanor.Tracking.Tracking.sender = events.Add;
            try
            {
                StartLevelOneAsANewPlayer(4);
            }
            finally
            {
                Alsanor.Tracking.Tracking.sender = null;
            }
            // The game server writes logs.txt after the level starts, so up to 10 frames pass
            // until the file exists.
            FramesUntil(() => File.Exists(Path.Combine(Servers.GameServer.DataFolder, "logs.txt")), 10);

            // Exactly one "sor" event must have been sent while level 1 started, and its rlvl must
            // be 1.
            JObject roundStart = events.Select(JObject.Parse).Single(e => (string)e["event"] == "sor");
            Assert.Equal(1, (int)roundStart["rlvl"]);
            Assert.Contains("\"start_of_round\"", File.ReadAllText(Path.Combine(Servers.GameServer.DataFolder, "logs.txt")));
        }

        [Fact]
        public void TextsComeFromTheLanguagesConfigAndTheChosenLanguageTakesOverAfterTheRestart()
        {
            Start();
            Assert.Equal("Yes", host.app.GetInstance<ILocalizationService>().GetText("code_yes"));

            // The settings (on their base panel a few frames after they show), their language
            // panel: Japanese toggled and set; once its dialog is confirmed, the app restarts.
            FramesUntil(() => host.uiFlow.screenStack.EndsWith("|Intro"));
            host.Event("!ShowSettings");
            // Five frames let the settings settle on their base panel before the language button
            // is pressed.
            host.Frames(5);
            Assert.True(host.Press("Settings", "SwitchToLang"));
            var settings = (SettingsView)host.FindView("Settings");
            // ChangeLang is given the name of the toggle whose lang is "jp".
            Assert.True(host.Press("Settings", "ChangeLang", settings.langToggleBtns.Single(b => b.lang == "jp").name));
            Assert.True(host.Press("Settings", "SetLang"));
            Assert.True(host.Press("CommonView", "OnConfirmClick"));
            // The wait ends on the first restart once the new run has started; the text after it
            // is read from the new run's service.
            FramesUntil(() => host.restarts == 1 && host.started, 1000);

            Assert.Equal("はい", host.app.GetInstance<ILocalizationService>().GetText("code_yes"));
        }

        [Fact]
        public void WithForceUpdateInTheGeneralConfigTheUpdateScreenStaysAfterTheHomeEvent()
        {
            // The served configs are copied into a folder under saveFolder, so Dispose deletes
            // them along with it.
            string configs = Path.Combine(saveFolder, "served-configs");
            Directory.CreateDirectory(configs);
            foreach (string file in Directory.GetFiles(Path.Combine(Hex4.Host.HeadlessHost.FindHostFolder(), "../../configs"), "*.json"))
            {
                File.Copy(file, Path.Combine(configs, Path.GetFileName(file)));
            }
            // Only general.json is replaced, with configVersion 2 and forceUpdate true; every
            // other config is served as bundled.
            File.WriteAllText(Path.Combine(configs, "general.json"), "{\"configVersion\": 2, \"forceUpdate\": true}");
            Servers.GameBackend.ConfigsFolder = configs;
            var events = new List<string>();
            try
            {
                Start();
                // The listener is added after Start returns, so it only hears the events of the
                // next 100 frames.
                host.app.GetInstance<ManagedViewEventSignal>().AddListener(events.Add);
                host.Frames(100);
            }
            finally
            {
                Servers.GameBackend.ConfigsFolder = null;
            }

            // The home event (InitialSyncData.ShowHome) came after the update screen opened.
            Assert.Contains("!LoadingMap", events);
            // After the home event, Update must still be the top screen: the event did not replace
            // it.
            Assert.Equal("Update", host.uiFlow.screenStack.Split('|').Last());
        }

        [Fact]
        public void AFirstStartWithNoConfigsFromTheBackendReadsTheBundledOnesWithNoErrorAndShowsTheMap()
        {
            var errors = new List<string>();
            LogHandler onLog = line =>
            {
                // Only lines that start with "[ERROR]" count; any other log output is ignored.
                if (line.StartsWith("[ERROR]"))
                {
                    errors.Add(line);
                }
            };
            // The folder is never created, so the backend has no configs to serve.
            Servers.GameBackend.ConfigsFolder = Path.Combine(saveFolder, "no-configs");
            // Subscribed before Start so errors raised during startup are caught, and removed in
            // finally so the handler does not outlive the test.
            Log.OnLog += onLog;
            try
            {
                Start();
            }
            finally
            {
                Log.OnLog -= onLog;
                Servers.GameBackend.ConfigsFolder = null;
            }

            Assert.Empty(errors);
            // A bare stack means the map shows with nothing over it.
            Assert.Equal("WorldMap|BottomAppHUD|AppHUD", host.uiFlow.screenStack);
        }

        [Fact]
        public void ConfirmingANotEnoughCurrencyDialogLeavesTheShopOpenAndADialogWithNoCallbackClosesAlone()
        {
            Start();
            // Subtracting the whole balance leaves exactly zero, so any energy purchase falls
            // short.
            host.app.GetInstance<IUser>().HandleCurrency(-host.app.GetInstance<IUser>().currency);
            FramesUntil(() => host.uiFlow.screenStack.EndsWith("|Intro"));

            // Buying energy with no currency asks to buy currency; its confirm opens the shop.
            host.Event("!GetEnergy");
            Assert.True(host.Press("GetEnergy", "OnBuyEnergy"));
            Assert.Equal("WorldMap|BottomAppHUD|AppHUD|Intro|GetEnergy|CommonView", host.uiFlow.screenStack);
            Assert.True(host.Press("CommonView", "OnConfirmClick"));
            // The confirm swaps the dialog for AddCurrency on top, while GetEnergy stays under it.
            Assert.Equal("WorldMap|BottomAppHUD|AppHUD|Intro|GetEnergy|AddCurrency", host.uiFlow.screenStack);

            // A message with no callback (as the recipe book's hint) closes alone on either button.
            host.app.GetInstance<ICommonConfirm>().Reset();
            // After Reset, the next CommonView is shown with no callback. Either button must then
            // close it and leave the stack as it was.
            host.Event("!ShowCommonView");
            Assert.True(host.Press("CommonView", "OnConfirmClick"));
            Assert.Equal("WorldMap|BottomAppHUD|AppHUD|Intro|GetEnergy|AddCurrency", host.uiFlow.screenStack);
            host.Event("!ShowCommonView");
            Assert.True(host.Press("CommonView", "OnCancelClick"));
            Assert.Equal("WorldMap|BottomAppHUD|AppHUD|Intro|GetEnergy|AddCurrency", host.uiFlow.screenStack);
        }
    }
}
