using System.Linq;
using Alsanor.Hex4;
using Hex4.Host;

namespace Hex4.Tests
{
    /// <summary>
    /// The real start for a player who cleared level 1 (the operator's SetStars, which the map
    /// takes in after the home screen and the opening story, restarting the app), back on the map
    /// past the home screen and the notice that the map shows; a level is started from its node
    /// on the map and the screen before it.
    /// </summary>
    public abstract class RealLevelRun : RealRun
    {
        protected IRound round
        {
            get { return host.game.GetInstance<IRound>(); }
        }

        protected void StartLevel(int levelIndex)
        {
            Start();
            host.GMCommand("SetStars", "3,0");
            FramesUntil(() => host.uiFlow.screenStack.EndsWith("|Intro"));
            host.Press("Intro", "OnStart");
            host.FramesUntilRestarted(1000);
            FramesUntil(() => host.uiFlow.screenStack.EndsWith("|Intro"));
            host.Press("Intro", "OnStart");
            host.Press("PopupNotice", "CloseClicked");
            Commands.Seed(4);
            host.StartLevel(levelIndex);
        }

        /// <summary>
        /// The colours of the board's items, row by row, as the game serializes it.
        /// </summary>
        protected System.Collections.Generic.IList<string> Colors()
        {
            var layers = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.IDictionary<string, System.Collections.Generic.IList<string>>>();
            host.game.GetInstance<SerializeBoardSignal>().Dispatch(layers);
            return layers[ConfigLayerId.ITEMS][ConfigLayerId.COLORS].ToList();
        }

        /// <summary>
        /// The level's last move played: the moves run out and the extra moves screen shows.
        /// </summary>
        protected void RunOutOfMoves()
        {
            round.maxMoves = round.moves + 1;
            PlayTheHint();
            FramesUntil(() => host.uiFlow.screenStack == "Game|GameHUD|ExtraMoves");
        }
    }
}
