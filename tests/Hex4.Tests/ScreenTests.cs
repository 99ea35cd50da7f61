using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Alsanor.Hex4;
using Alsanor.Strange.Mediators;
using Hex4.Host;
using Xunit;

namespace Hex4.Tests
{
    /// <summary>
    /// Every screen of configs/ui.json, opened on the real start as the program opens it (on its
    /// event, or from the screen or the level that opens it; the editor's screens on the editor's
    /// start): each is made from its prefab when it enters the UI flow's stack, its mediator is
    /// registered, and nothing logs an exception or an error on the way; every screen of the stack
    /// shows its view, also one opened again after it closed (the settings, the common dialog, the
    /// pause).
    /// </summary>
    public class ScreenTests : RealRun
    {
        // Each screen whose view was made, with what was wrong with it then ("" when nothing).
        private readonly Dictionary<string, string> _seen = new Dictionary<string, string>();

        [Fact]
        public void EveryScreenIsMadeFromItsPrefabWithItsMediatorAndNothingLogsAnError()
        {
            var console = Console.Out;
            var log = new StringWriter();
            Console.SetOut(log);
            try
            {
                Watch(Start());
                FramesUntil(() => host.uiFlow.screenStack.EndsWith("|Intro"));
                // A player who cleared two levels: the map takes the command in after the story.
                host.GMCommand("SetStars", "3,3");
                host.Press("Intro", "OnStart");
                host.FramesUntilRestarted(900);
                Watch(host);
                FramesUntil(() => host.uiFlow.screenStack.EndsWith("|Intro"));
                Type("press Intro OnStart");
                foreach (string opening in new[] { "event !ShowUpdate", "event !ShowScoreRank", "press WorldMap OnLevelLockClicked 3",
                    "event !ShowCornerTreasure", "event !ShowPopupCheckIn", "event !ShowPopupNotice",
                    "event !ShowSettings", "event !SelectHead", "event !ShowRank", "event !ShowSearch", "event !ConfirmAddFriend",
                    "event !ConfirmDeleteFriend", "event !ShowInviteCode", "event !ShowShare", "event !ShowGacha", "event !ShowPuzzle",
                    "event !ShowAvatar", "event !ShowInbox", "event !ShowItemShop", "event !BoostPurchaseSuccessful", "event !AddCurrency",
                    "event !AddCoin", "event !AddEnergy", "event !AddLives", "event !LivesAdded", "event !GetEnergy", "event !PaymentStarted",
                    "press AppHUD OnInviteFriend", "event !ShowHeartFriend", "event !SeadHeartRequest", "event !ShowCommonView",
                    "event !ShowDice", "event !MissionAwards;press MissionAward Close;frames 30",
                    "event !ShowMypage;press Mypage OnRecipe;event !ShowMypageRecipeAni",
                    "event !ShowSettings;event !ShowCommonView" })
                {
                    Type(opening.Split(';'));
                    Type("event !ShowWorldMap");
                }

                // A level: its screens, the boost purchase of a boost with no stock, the pause, a
                // won round to the victory; a level given up after a move; the end screens on
                // their events. Then the operator's command of the six story levels cleared, which
                // the map takes in when the player starts the app again, restarts it.
                Type("level 2", "boost 1", "press BoostPurchase OnClose", "press GameHUD OnPause", "press Pause OnResume");
                for (int i = 0; i < 30 && host.uiFlow.screenStack == "Game|GameHUD"; i++)
                {
                    Move();
                }
                FramesUntil(() => host.uiFlow.screenStack.Contains("Victory"), 3000);
                Type("press Victory OnNext", "event !ShowWorldMap", "frames 30", "level 2");
                Move();
                Type("press GameHUD OnPause", "press Pause OnQuit", "press Surrender OnClose", "press Defeat OnQuit", "level 2",
                    "event Game!Lost", "event Game!LostClimber", "event Game!MiniVictory");
                Type("event !ShowWorldMap");
                host.GMCommand("SetStars", "3,3,3,3,3,3");
                host.Stop();
                Watch(Start());
                FramesUntil(() => host.uiFlow.screenStack.EndsWith("|Intro"));
                Type("press Intro OnStart");
                host.FramesUntilRestarted(300);
                // The avatar that the sixth level opens; the map's mini corner, open with these
                // stars (its unlock shows the mini level screen two seconds later).
                Watch(host);
                FramesUntil(() => host.uiFlow.screenStack.EndsWith("|Intro"));
                Type("press Intro OnStart", "event !Avatar_Unlock", "event !ShowWorldMap", "press WorldMapMiniLevelView OnMiniLevelClick",
                    "frames 60", "press MiniLevel OnStart", "event !ShowMiniResult");

                host.Stop();
                EditorLoader.isActive = true;
                Watch(Start());
                Type("select 2", "select 2", "brush 2");
            }
            finally
            {
                EditorLoader.isActive = false;
                Console.SetOut(console);
            }

            var errors = log.ToString().Split('\n').Where(line => line.StartsWith("Exception:") || line.StartsWith("Error:")).ToArray();
            Assert.True(errors.Length == 0, string.Join("\n", errors));
            foreach (string screen in host.uiFlow.screens.Keys)
            {
                Assert.True(_seen.ContainsKey(screen), screen + " never opened");
                Assert.True(_seen[screen] == "", screen + ": " + _seen[screen]);
            }
        }

        // The move that the game hints.
        private void Move()
        {
            var hint = host.game.GetInstance<IHint>().suggestedMove;
            host.Drag(hint.move.origin, hint.move.target);
        }

        // Lines typed on the start, as its program hands them on.
        private void Type(params string[] lines)
        {
            var commands = new Commands(host, TextWriter.Null);
            var editor = new EditorCommands(host, commands, TextWriter.Null);
            foreach (string line in lines)
            {
                if (!EditorLoader.isActive || !editor.Run(line))
                {
                    commands.Run(line);
                }
                // Every screen of the stack shows its view, also one that opens again.
                foreach (string screen in UIFlow.SplitStack(host.uiFlow.screenStack))
                {
                    Assert.True(host.FindView(screen) != null, screen + " not shown after " + line);
                }
            }
        }

        // Each screen's view is checked when the UI flow has made it and handed it on to be
        // mediated (some close again at once, e.g. the dice with no bonus).
        private void Watch(RealHost real)
        {
            real.app.GetInstance<MediateViewSignal>().AddListener(Check);
            // The ones the start has shown already.
            foreach (string screen in UIFlow.SplitStack(host.uiFlow.screenStack))
            {
                Check(host.FindView(screen) as IMediatableView);
            }
        }

        private void Check(IMediatableView view)
        {
            foreach (var screen in host.uiFlow.screens.Where(s => view != null && s.Value.prefabId == view.viewId))
            {
                _seen[screen.Key] = !(view is UnityEngine.Component) ? "no view made" : Mediated(view) ? "" : "no mediator";
            }
        }

        private bool Mediated(IMediatableView view)
        {
            var caches = new List<IMediatorCache> { host.app.GetInstance<IMediatorCache>() };
            if (host.game != null)
            {
                caches.Add(host.game.GetInstance<IMediatorCache>());
            }
            return caches.SelectMany(cache => cache.mediators).Any(m => m.GetType().GetProperty("view").GetValue(m) == view);
        }
    }
}
