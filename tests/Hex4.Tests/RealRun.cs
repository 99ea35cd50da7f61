using System;
using System.IO;
using Alsanor.Hex4;
using Hex4.Host;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Hex4.Tests
{
    /// <summary>
    /// The app that players run (RealHost), started by the test with a fresh save folder for the
    /// device and the server stand-ins, and ended when the test is done.
    /// </summary>
    public abstract class RealRun : IDisposable
    {
        protected readonly string saveFolder = Path.Combine(Path.GetTempPath(), "hex4-real-" + Guid.NewGuid().ToString("N"));
        protected RealHost host;

        protected RealHost Start()
        {
            host = RealHost.Start(HeadlessHost.FindHostFolder(), saveFolder);
            return host;
        }

        /// <summary>
        /// The real start, until the map has shown the home screen over itself; the screens of
        /// the tests open over that.
        /// </summary>
        protected void StartAtHome()
        {
            Start();
            FramesUntil(() => host.uiFlow.screenStack.EndsWith("|Intro"), 120);
        }

        /// <summary>
        /// A new player past the home screen's start and the opening story: the map, shown, takes
        /// in the operator's commands waiting in the backend's bucket and opens the screen before
        /// level 1 by itself, which the player closes.
        /// </summary>
        protected void PastTheStory()
        {
            host.Press("Intro", "OnStart");
            FramesUntil(() => host.uiFlow.screenStack.EndsWith("|PreStart"), 1000);
            Assert.True(host.Press("PreStart", "OnCancel"));
            Assert.Equal("WorldMap|BottomAppHUD|AppHUD", host.uiFlow.screenStack);
        }

        /// <summary>
        /// Frames until the condition holds, at most maxFrames.
        /// </summary>
        protected void FramesUntil(Func<bool> condition, int maxFrames = 300)
        {
            for (int i = 0; i < maxFrames && !condition(); i++)
            {
                host.Frames(1);
            }
        }

        /// <summary>
        /// A new player's way into level 1: the home screen's start (it takes the loading screen
        /// away), the opening story, which ends into the map, and the screen before level 1 that
        /// the map opens by itself; its play button (the generators seeded first), then frames
        /// until the board waits for input.
        /// </summary>
        protected void StartLevelOneAsANewPlayer(int seed)
        {
            FramesUntil(() => host.uiFlow.screenStack.EndsWith("|Intro"));
            host.Press("Intro", "OnStart");
            FramesUntil(() => host.uiFlow.screenStack.EndsWith("|PreStart"), 1000);
            Commands.Seed(seed);
            host.Press("PreStart", "OnStart");
            FramesUntil(() => host.uiFlow.screenStack == "Game|GameHUD" && host.phase == PhaseType.ReceivingInput, 1000);
        }

        /// <summary>
        /// A player with these stars: the operator's SetStars, taken in by the map past the home
        /// screen and the opening story, restarts the app; then on the map past the home screen,
        /// its notice closed.
        /// </summary>
        protected void StartPast(string stars)
        {
            Start();
            host.GMCommand("SetStars", stars);
            host.Press("Intro", "OnStart");
            host.FramesUntilRestarted(1000);
            FramesUntil(() => host.uiFlow.screenStack.EndsWith("|Intro"));
            host.Press("Intro", "OnStart");
            Assert.True(host.Press("PopupNotice", "CloseClicked"));
            Assert.Equal("WorldMap|BottomAppHUD|AppHUD", host.uiFlow.screenStack);
        }

        protected IUser user
        {
            get { return host.app.GetInstance<IUser>(); }
        }

        protected ILocalizationService texts
        {
            get { return host.app.GetInstance<ILocalizationService>(); }
        }

        /// <summary>
        /// The move that the hint suggests, played.
        /// </summary>
        protected void PlayTheHint()
        {
            Move move = host.game.GetInstance<IHint>().suggestedMove.move;
            host.Drag(move.origin, move.target);
        }

        /// <summary>
        /// The hint's moves while the board waits for one (at most maxMoves): until the level is
        /// won or lost.
        /// </summary>
        protected void PlayTheHints(int maxMoves = 20)
        {
            for (int i = 0; i < maxMoves && host.uiFlow.screenStack == "Game|GameHUD" && host.phase == PhaseType.ReceivingInput; i++)
            {
                PlayTheHint();
            }
        }

        /// <summary>
        /// The level (0-based) started from its node on the map, won with the hint's moves, and
        /// left by the victory's next.
        /// </summary>
        protected void WinLevel(int levelIndex)
        {
            host.StartLevel(levelIndex);
            PlayTheHints();
            FramesUntil(() => host.uiFlow.screenStack.EndsWith("|Victory|ScoreRank"), 1000);
            Assert.True(host.Press("Victory", "OnNext"));
        }

        /// <summary>
        /// A request to the game server from another device, as its client would send it.
        /// </summary>
        protected static JObject OtherPlayer(string uid, string route, JObject request)
        {
            request["uid"] = uid;
            return JObject.Parse(Servers.GameServer.Handle(route, request.ToString()));
        }

        public virtual void Dispose()
        {
            if (host != null)
            {
                host.Stop();
            }
            if (Directory.Exists(saveFolder))
            {
                Directory.Delete(saveFolder, true);
            }
        }
    }
}
