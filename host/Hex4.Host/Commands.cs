using System;
using System.Collections.Generic;
using System.IO;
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
            string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            try
            {
                switch (words[0])
                {
                    case "help":
                        _out.WriteLine("event <!Event|Screen!Event>  frames <n>  ui  level <n>  board  swap <x> <y> <x2> <y2>  tap <x> <y>  quit");
                        break;
                    case "event":
                        _host.Event(words[1]);
                        Print("ui");
                        break;
                    case "frames":
                        _host.Frames(int.Parse(words[1]));
                        break;
                    case "ui":
                        Print("ui");
                        break;
                    case "level":
                        _host.StartLevel(int.Parse(words[1]) - 1);
                        Print("board");
                        break;
                    case "board":
                        Print("board");
                        break;
                    case "swap":
                        _host.Drag(Cell(words[1], words[2]), Cell(words[3], words[4]));
                        Print("board");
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
                _out.WriteLine("error: " + e.Message);
            }
        }

        private int Cell(string x, string y)
        {
            return _host.game.GetInstance<IBoard>().GetIndex(int.Parse(x), int.Parse(y));
        }

        public void Print(string what)
        {
            switch (what)
            {
                case "board":
                    PrintBoard();
                    break;
                case "ui":
                    _out.WriteLine("UI FLOW STACK: [" + _host.uiFlow.screenStack + "]");
                    break;
            }
        }
    
        /// <summary>
        /// The board as the game serializes it (SerializeBoardSignal): each cell is its item's type
        /// code and colour code, then its cover's type code, or '.' for none; then moves, score and
        /// goals as the game's UI gets them.
        /// </summary>
        private void PrintBoard()
        {
            var layers = new Dictionary<string, IDictionary<string, IList<string>>>();
            _host.game.GetInstance<SerializeBoardSignal>().Dispatch(layers);
            var items = layers[ConfigLayerId.ITEMS];
            var covers = layers[ConfigLayerId.COVERS];
            var round = _host.game.GetInstance<IRound>();
            var level = _host.game.GetInstance<ILevel>();
            _out.WriteLine("LEVEL " + level.name + "  PHASE " + _host.phase + "  MOVES LEFT " + (round.maxMoves - round.moves) + "/" + round.maxMoves
                + "  SCORE " + _host.game.GetInstance<IScore>().amount);
            var header = new StringBuilder("     ");
            for (int x = 0; x < items[ConfigLayerId.TYPES][0].Length; x++)
            {
                header.Append(x.ToString().PadRight(4));
            }
            _out.WriteLine(header.ToString().TrimEnd());
            for (int y = 0; y < items[ConfigLayerId.TYPES].Count; y++)
            {
                var row = new StringBuilder(y.ToString().PadLeft(3) + "  ");
                for (int x = 0; x < items[ConfigLayerId.TYPES][y].Length; x++)
                {
                    char cover = covers[ConfigLayerId.TYPES][y][x];
                    row.Append(items[ConfigLayerId.TYPES][y][x]).Append(items[ConfigLayerId.COLORS][y][x])
                        .Append(cover == '-' ? '.' : cover).Append(' ');
                }
                _out.WriteLine(row.ToString().TrimEnd());
            }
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
