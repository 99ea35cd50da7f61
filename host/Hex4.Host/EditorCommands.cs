using System;
using System.IO;
using System.Linq;
using Alsanor.Hex4;
using UnityEngine;

namespace Hex4.Host
{
    /// <summary>
    /// The typed commands of the level editor's start (dotnet run -- --edit). The editor's screens
    /// (LevelList, EditorHUD, SelectBrush) are made from their prefabs with their mediators, and
    /// their buttons are pressed with `press` (e.g. `press LevelList OnNew`, `press EditorHUD
    /// OnSave`). These commands touch what `press` cannot name (a row of the list, a brush of the
    /// selector, a cell of the board) and print what the screens and the board show:
    ///   levels          the level list's rows as the list shows them (* on the highlighted row)
    ///   select N        a click on the list's row N (on the selected row it opens the level)
    ///   brush [C]       the HUD's brush button, then the selector's category C; then (or with
    ///                   none) the categories and the HUD's brush
    ///   tap x y         a touch on the board's cell: with the editor's input on, the brush
    ///   board, fields   the board (items and covers), then its fields
    /// </summary>
    public class EditorCommands
    {
        private readonly HeadlessHost _host;
        private readonly Commands _commands;
        private readonly TextWriter _out;

        public EditorCommands(HeadlessHost host, Commands commands, TextWriter output)
        {
            _host = host;
            _commands = commands;
            _out = output;
        }

        /// <summary>
        /// Runs the line when it is one of the editor's commands; false when it is none of them.
        /// </summary>
        public bool Run(string line)
        {
            string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            try
            {
                switch (words[0])
                {
                    case "help":
                        _out.WriteLine("editor: levels  select <n>  brush [<category>]  tap <x> <y>  board  fields  (buttons: press LevelList|EditorHUD|SelectBrush <Method>)");
                        return false;
                    case "levels":
                        PrintList();
                        break;
                    case "select":
                        Select(int.Parse(words[1]));
                        break;
                    case "brush":
                        if (words.Length > 1)
                        {
                            Brush(int.Parse(words[1]));
                        }
                        PrintBrushes();
                        break;
                    case "tap":
                        Tap(int.Parse(words[1]), int.Parse(words[2]));
                        _commands.Print("board");
                        PrintFields();
                        break;
                    case "board":
                        _commands.Print("board");
                        PrintFields();
                        break;
                    case "fields":
                        PrintFields();
                        break;
                    default:
                        return false;
                }
            }
            catch (Exception e)
            {
                _out.WriteLine("error: " + e.Message);
            }
            return true;
        }

        /// <summary>
        /// The rows of the open level list, in their order.
        /// </summary>
        public LevelListItem[] Rows()
        {
            var list = (LevelListView)_host.FindView("LevelList");
            return list == null ? new LevelListItem[0] : list.scrollView.GetComponentsInChildren<LevelListItem>().OrderBy(row => row.index).ToArray();
        }

        /// <summary>
        /// The player clicks row n (1-based) of the open level list; then the frames of a press.
        /// </summary>
        public void Select(int n)
        {
            var rows = Rows();
            if (n < 1 || n > rows.Length)
            {
                _out.WriteLine("no row " + n + " in the level list");
                return;
            }
            UICamera.Click(rows[n - 1].gameObject);
            _host.Frames(HeadlessHost.PressFrames);
            _commands.Print("ui");
            if (_host.FindView("LevelList") != null)
            {
                PrintList();
            }
            else if (_host.FindView("BoardView") != null)
            {
                _commands.Print("board");
                PrintFields();
            }
        }

        /// <summary>
        /// The HUD's brush button, then the player clicks category c (0-based) of the brush
        /// selector; then the frames of a press.
        /// </summary>
        public void Brush(int c)
        {
            if (!_host.Press("EditorHUD", "OnSelectBrush"))
            {
                _out.WriteLine("no EditorHUD shown");
                return;
            }
            var selector = _host.FindView("SelectBrush");
            var brush = selector == null ? null : selector.GetComponentsInChildren<EditorBrush>().FirstOrDefault(b => b.index == c);
            if (brush == null)
            {
                _out.WriteLine("no brush " + c + " in the brush selector");
                return;
            }
            UICamera.Click(brush.gameObject);
            _host.Frames(HeadlessHost.PressFrames);
            _commands.Print("ui");
        }

        /// <summary>
        /// The player's finger down and up on the board's cell x, y; then the frames of a press.
        /// </summary>
        public void Tap(int x, int y)
        {
            int index = _host.game.GetInstance<IBoard>().GetIndex(x, y);
            var board = (BoardView)_host.FindView("BoardView");
            board.OnTouchDown(index);
            board.OnTouchUp(index);
            _host.Frames(HeadlessHost.PressFrames);
        }

        private void PrintList()
        {
            var rows = Rows();
            if (rows.Length == 0)
            {
                _out.WriteLine("no LevelList shown");
            }
            foreach (var row in rows)
            {
                // The list shows a row's level number and title, and tints the highlighted row.
                _out.WriteLine((Color.white.Equals(row.background.color) ? "  " : "* ") + (row.index + 1) + " " + row.titleLabel.text + " #" + row.indexLabel.text);
            }
        }

        /// <summary>
        /// The editor's brush categories (each brush by its sprite), the chosen category and brush
        /// in brackets: the HUD shows the chosen brush's sprite.
        /// </summary>
        private void PrintBrushes()
        {
            var editor = _host.app.GetInstance<ILevelEditor>();
            for (int c = 0; c < editor.brushCategories.Count; c++)
            {
                var line = new System.Text.StringBuilder((c == editor.categoryIndex ? "* " : "  ") + c + ":");
                var types = editor.brushCategories[c].types;
                for (int b = 0; b < types.Length; b++)
                {
                    bool chosen = c == editor.categoryIndex && types[b] == editor.currentBrush;
                    line.Append(chosen ? " [" : " ").Append(b).Append('=').Append(types[b].spriteId).Append(chosen ? "]" : "");
                }
                _out.WriteLine(line.ToString());
            }
        }

        /// <summary>
        /// The board's field codes, row by row, as the game serializes them: the printed board
        /// shows items and covers, the editor's brushes put fields too.
        /// </summary>
        private void PrintFields()
        {
            var layers = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.IDictionary<string, System.Collections.Generic.IList<string>>>();
            _host.game.GetInstance<SerializeBoardSignal>().Dispatch(layers);
            var rows = layers[ConfigLayerId.FIELDS][ConfigLayerId.TYPES];
            for (int y = 0; y < rows.Count; y++)
            {
                _out.WriteLine((y == 0 ? "FIELDS " : "       ") + y.ToString().PadLeft(3) + "  " + rows[y]);
            }
        }
    }
}
