/*
 * Turns each typed line of the headless start into a call on HeadlessHost and prints the state
 * that call left. Run splits the line into words and switches on the first one; most commands then
 * call Print. Print writes the UI flow's screen stack, the user's lives, currency, boosts and
 * stars, or the board as read back through SerializeBoardSignal. Typed x y coordinates become cell
 * indices through the game context's IBoard, so board commands need a level started with level
 * first. Any exception, such as a missing word or an unparsable number, is caught and printed as a
 * single error line, and the loop keeps going.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Alsanor.Hex4;

namespace Hex4.Host
{
    /// <summary>
    /// The typed commands of the start; each prints what the code did.
    /// </summary>
    public class Commands
    {
        private readonly HeadlessHost _host;
        private readonly TextWriter _out;

        public Commands(HeadlessHost host, TextWriter output)
        {
            _host = host;
            _out = output;
        }

        public void Run(string line)
        {
            // RemoveEmptyEntries keeps repeated spaces from making empty words. An empty or
            // all-space line gives an empty array, so words[0] throws; the catch below prints that
            // as an error.
            string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            try
            {
                switch (words[0])
                {
                    case "help":
                        _out.WriteLine("event <!Event|Screen!Event>  press <Screen|ViewClass> <Method> [<args>]  type <Screen|ViewClass> <inputField> <text>  frames <n>  ui  level <n>  board  swap <x> <y> <x2> <y2>  tap <x> <y>\n"
                            + "hint  seed <n>  boost <button>  accept  companion  show <Screen|ViewClass>  user  quit");
                        break;
                    case "event":
                        _host.Event(words[1]);
                        Print("ui");
                        break;
                    case "press":
                        // Press looks for a public method with this name and with as many
                        // parameters as there are words after it. For example, "press BoostsView
                        // TriggerBoost Boost1" needs a one-parameter TriggerBoost.
                        if (!_host.Press(words[1], words[2], words.Skip(3).ToArray()))
                        {
                            // words.Length - 3 is the number of words given as arguments.
                            _out.WriteLine("no " + words[1] + " shown with a button " + words[2] + " of " + (words.Length - 3) + " arguments");
                        }
                        // The stack is printed even when the press failed, so the reply shows
                        // which screens are open.
                        Print("ui");
                        break;
                    case "type":
                        // The keyboard's text in the input field of the shown view.
                        var typedInto = _host.FindView(words[1]);
                        // Reflection reads a public field of the view by name. A view that isn't
                        // shown, a missing field or a field that isn't a UIInput throws, and Run's
                        // catch prints it.
                        var input = (UIInput)typedInto.GetType().GetField(words[2]).GetValue(typedInto);
                        // The text words are joined again with single spaces, so runs of spaces in
                        // the typed text arrive as one.
                        input.value = string.Join(" ", words.Skip(3));
                        break;
                    case "frames":
                        _host.Frames(int.Parse(words[1]));
                        break;
                    case "ui":
                        Print("ui");
                        break;
                    case "level":
                        // As the world map does, a level that the level list doesn't hold is not started.
                        int level;
                        // Levels are looked up by their 1-based levelNum, and TryParse runs first
                        // so non-numeric input prints "no level".
                        if (!int.TryParse(words[1], out level) || !_host.app.GetInstance<Alsanor.Hex4.ILevelList>().levels.Any(l => l.levelNum == level))
                        {
                            _out.WriteLine("no level " + words[1]);
                            break;
                        }
                        // GetLevelType takes the 0-based index, so typing level 5 checks index 4.
                        if (LevelType.GetLevelType(level - 1) == LevelType.TypeID.Mini)
                        {
                            _out.WriteLine("level " + level + " is a mini level: it starts from the mini level screen (MiniLevel, MiniPreStart)");
                            break;
                        }
                        // StartLevel ends any running level first, then pumps frames until the
                        // board waits for input.
                        _host.StartLevel(level - 1);
                        Print("board");
                        break;
                    case "board":
                        Print("board");
                        break;
                    case "swap":
                        _host.Drag(Cell(words[1], words[2]), Cell(words[3], words[4]));
                        Print("board");
                        break;
                    case "hint":
                        // A null suggestedMove prints NO HINT. Otherwise the move is printed as
                        // grid x y pairs in the order swap takes, so the line can be typed back as
                        // a command.
                        var hint = _host.game.GetInstance<IHint>().suggestedMove;
                        var board = _host.game.GetInstance<IBoard>();
                        _out.WriteLine(hint == null ? "NO HINT" : "HINT swap " + board.GetGridX(hint.move.origin) + " " + board.GetGridY(hint.move.origin)
                            + " " + board.GetGridX(hint.move.target) + " " + board.GetGridY(hint.move.target));
                        break;
                    case "seed":
                        // Seeding here, before a level starts, makes the board and its later
                        // random draws repeat for the same number.
                        Seed(int.Parse(words[1]));
                        break;
                    case "boost":
                        // The button number is 1-based and becomes the argument "Boost" + n, so
                        // boost 2 passes "Boost2". A false result from Boost is not reported here.
                        _host.Boost(int.Parse(words[1]));
                        Print("board");
                        break;
                    case "accept":
                        _host.AcceptBoost();
                        Print("board");
                        break;
                    case "companion":
                        // False means the companion's button is hidden or disabled; no press was
                        // made then.
                        if (!_host.ActivateCompanion())
                        {
                            _out.WriteLine("COMPANION NOT READY (its button takes no click)");
                        }
                        Print("board");
                        break;
                    case "show":
                        // FindView returns null when the view isn't shown, and Show reports that.
                        Show(_host.FindView(words[1]));
                        break;
                    case "user":
                        Print("user");
                        break;
                    case "tap":
                        _host.Tap(Cell(words[1], words[2]));
                        Print("board");
                        break;
                    default:
                        _out.WriteLine("unknown command: " + words[0] + " (help lists them)");
                        break;
                }
            }
            catch (Exception e)
            {
                // Only the message is printed, not the stack trace.
                _out.WriteLine("error: " + e.Message);
            }
        }

        /// <summary>
        /// Seeds the game's generator and the engine's, so that a run can be replayed.
        /// </summary>
        public static void Seed(int seed)
        {
            // Both generators get the same seed: the game's own and the engine's.
            Alsanor.Utils.SeededRandom.SetSeed(seed);
            UnityEngine.Random.InitState(seed);
        }

        private int Cell(string x, string y)
        {
            // Before any level has started, the game context doesn't exist, so this throws and Run
            // prints the error.
            return _host.game.GetInstance<IBoard>().GetIndex(int.Parse(x), int.Parse(y));
        }

        /// <summary>
        /// What a shown view shows: the text of each of its labels, by its path below the view.
        /// </summary>
        private void Show(UnityEngine.Component view)
        {
            if (view == null)
            {
                _out.WriteLine("not shown");
                return;
            }
            // Without an includeInactive argument, Unity returns only labels on active objects, so
            // hidden labels are not listed.
            foreach (var label in view.GetComponentsInChildren<UILabel>())
            {
                if (!string.IsNullOrEmpty(label.text))
                {
                    var path = label.name;
                    // The path walks up to the view but leaves out the view's own name. A label
                    // "Title" under "Panel" under the view prints as "Panel/Title".
                    for (var t = label.transform.parent; t != null && t != view.transform; t = t.parent)
                    {
                        path = t.name + "/" + path;
                    }
                    _out.WriteLine("  " + path + ": " + label.text);
                }
            }
        }

        /// <summary>
        /// Any other word prints nothing.
        /// </summary>
        public void Print(string what)
        {
            switch (what)
            {
                case "board":
                    PrintBoard();
                    break;
                case "user":
                    PrintUser();
                    break;
                case "ui":
                    // screenStack is written in its string form between the brackets.
                    _out.WriteLine("UI FLOW STACK: [" + _host.uiFlow.screenStack + "]");
                    break;
            }
        }
    
        private void PrintUser()
        {
            var user = _host.app.GetInstance<IUser>();
            var levels = _host.app.GetInstance<Alsanor.Hex4.ILevelList>();
            var line = new StringBuilder("USER lives " + user.lives + "  currency " + user.currency + "  coins " + user.coin + "  boosts");
            // Each boost prints as its key and its amount.
            foreach (var boost in user.boosts)
            {
                line.Append(" " + boost.Key + "=" + boost.Value.amount);
            }
            _out.WriteLine(line.ToString());
            var stars = new StringBuilder("STARS");
            // GetStars and GetScore take the list position i, while the level type is read from
            // levelNum - 1.
            for (int i = 0; i < levels.levels.Count; i++)
            {
                // A mini level's stars are in the mini data, shown once it was won.
                int index = levels.levels[i].levelNum - 1;
                if (LevelType.GetLevelType(index) != LevelType.TypeID.Mini)
                {
                    stars.Append(" " + levels.levels[i].name + "=" + user.GetStars(i) + "/" + user.GetScore(i));
                }
                else if (user.miniLevelData.GetLevelStarByLevel(index) > 0)
                {
                    stars.Append(" " + levels.levels[i].name + "=" + user.miniLevelData.GetLevelStarByLevel(index) + " (mini)");
                }
            }
            _out.WriteLine(stars.ToString());
        }

        /// <summary>
        /// The board as the game serializes it (SerializeBoardSignal): each cell is its item's type
        /// code and colour code, then its cover's type code ('.' for none), then the hitpoints of the
        /// item or else the cover where they count; then moves, score and goals as the game's UI
        /// gets them.
        /// </summary>
        private void PrintBoard()
        {
            var layers = new Dictionary<string, IDictionary<string, IList<string>>>();
            // The signal fills the dictionary by layer id, then by sub-layer (types, colours,
            // hitpoints). Each sub-layer is a list of row strings with one character per cell.
            _host.game.GetInstance<SerializeBoardSignal>().Dispatch(layers);
            var items = layers[ConfigLayerId.ITEMS];
            var covers = layers[ConfigLayerId.COVERS];
            var round = _host.game.GetInstance<IRound>();
            var level = _host.game.GetInstance<ILevel>();
            // Moves left is maxMoves minus moves made; with 20 allowed and 7 made, it prints
            // 13/20.
            _out.WriteLine("LEVEL " + level.name + "  PHASE " + _host.phase + "  MOVES LEFT " + (round.maxMoves - round.moves) + "/" + round.maxMoves
                + "  SCORE " + _host.game.GetInstance<IScore>().amount);
            var companion = _host.game.GetInstance<ICompanion>();
            // The companion line is printed only for a level that has a companion.
            if (level.companionType != CompanionTypeId.None)
            {
                _out.WriteLine("COMPANION " + level.companionType + " " + companion.state + " " + companion.currentCharge + "/" + companion.requiredCharge
                    + (companion.remainingMoves > 0 ? "  MOVES " + companion.remainingMoves : "")
                    + (companion.currentColor != ColorId.None ? "  COLOR " + companion.currentColor : ""));
            }
            var header = new StringBuilder("     ");
            // The column count comes from the first row. Each column is 5 wide, matching a printed
            // cell's 4 characters plus a space; the header's 5 leading spaces match a row's 3-wide
            // number and 2 spaces.
            for (int x = 0; x < items[ConfigLayerId.TYPES][0].Length; x++)
            {
                header.Append(x.ToString().PadRight(5));
            }
            _out.WriteLine(header.ToString().TrimEnd());
            for (int y = 0; y < items[ConfigLayerId.TYPES].Count; y++)
            {
                var row = new StringBuilder(y.ToString().PadLeft(3) + "  ");
                for (int x = 0; x < items[ConfigLayerId.TYPES][y].Length; x++)
                {
                    char cover = covers[ConfigLayerId.TYPES][y][x];
                    char hitpoints = items[ConfigLayerId.HITPOINTS][y][x];
                    // When the item's hitpoint code isn't a digit, the cover's is used instead.
                    if (!char.IsDigit(hitpoints))
                    {
                        hitpoints = covers[ConfigLayerId.HITPOINTS][y][x];
                    }
                    // A cover code of '-' prints as '.', and a non-digit hitpoint prints as a
                    // space. So an item with colour and no cover or hitpoints prints its two codes
                    // followed by ". ".
                    row.Append(items[ConfigLayerId.TYPES][y][x]).Append(items[ConfigLayerId.COLORS][y][x])
                        .Append(cover == '-' ? '.' : cover).Append(char.IsDigit(hitpoints) ? hitpoints : ' ').Append(' ');
                }
                // Trimming drops the trailing spaces of the last cells.
                _out.WriteLine(row.ToString().TrimEnd());
            }
            // Goals come from the app context's last progress update and are skipped while it is
            // null.
            var goals = _host.app.GetInstance<IScoreAndObjectivesUpdatedArgs>().progress;
            if (goals != null)
            {
                foreach (var goal in goals)
                {
                    _out.WriteLine("GOAL " + string.Join(",", goal.objectives) + " " + goal.collected + "/" + goal.target);
                }
            }
        }
    }
}
