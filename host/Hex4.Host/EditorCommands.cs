using System;
using System.IO;
using Alsanor.Hex4;

namespace Hex4.Host
{
    /// <summary>
    /// The typed commands of the level editor's start (dotnet run -- --edit). The editor's screens
    /// (the level list, its HUD and the brush selector) are prefabs and are not shown here: each
    /// command hands on what the screen's mediator hands on for its button (LevelListMediator,
    /// EditorHUDMediator, SelectBrushMediator), and the start does the engine's part for the
    /// "Game" screen (its view made when it enters the screen stack, removed when it leaves).
    ///   levels          the level list (ShowList: a level numbered below 1000 is numbered by its place)
    ///   select N        the list's row N: selects it, or opens it in the editor when it is selected
    ///   new, clone      a new level after the selection, a copy of the selected level after it
    ///   up, down        moves the selected level
    ///   brush [C [B]]   the brush selector's category C (0-based) and the HUD's brush B of it
    ///   play            the HUD's play: saves the level's settings and restarts it ("level N" plays it)
    ///   save, discard   the HUD's close, with or without writing the levels to disk
    /// </summary>
    public class EditorCommands
    {
        private readonly HeadlessHost _host;
        private readonly Commands _commands;
        private readonly TextWriter _out;
        private bool _hudShown;

        public EditorCommands(HeadlessHost host, Commands commands, TextWriter output)
        {
            _host = host;
            _commands = commands;
            _out = output;
        }

        private Alsanor.Hex4.ILevelList levels
        {
            get { return _host.app.GetInstance<Alsanor.Hex4.ILevelList>(); }
        }

        private ILevelEditor editor
        {
            get { return _host.app.GetInstance<ILevelEditor>(); }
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
                        _out.WriteLine("editor: levels  select <n>  new  clone  up  down  brush [<category> [<brush>]]  play  save  discard");
                        return false;
                    case "levels":
                        ShowList();
                        break;
                    case "board":
                    case "tap":
                        _commands.Run(line);
                        PrintFields();
                        break;
                    case "select":
                        Select(int.Parse(words[1]) - 1);
                        break;
                    case "new":
                        _host.app.GetInstance<AddNewLevelSignal>().Dispatch(editor.selectedIndex + 1);
                        ShowList();
                        break;
                    case "clone":
                        _host.app.GetInstance<CloneLevelSignal>().Dispatch(editor.selectedIndex);
                        ShowList();
                        break;
                    case "up":
                    case "down":
                        editor.selectedIndex = levels.MoveBy(editor.selectedIndex, words[0] == "up" ? -1 : 1);
                        ShowList();
                        break;
                    case "brush":
                        Brush(words);
                        break;
                    case "play":
                        Play();
                        break;
                    case "save":
                    case "discard":
                        Close(words[0] == "save");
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

        private void ShowList()
        {
            var theLevels = levels.levels;
            editor.selectedIndex = Math.Min(theLevels.Count - 1, editor.selectedIndex);
            for (int i = 0; i < theLevels.Count; i++)
            {
                if (theLevels[i].levelNum < 1000)
                {
                    theLevels[i].levelNum = i + 1;
                }
                _out.WriteLine((i == editor.selectedIndex ? "* " : "  ") + (i + 1) + " " + theLevels[i].name + " #" + theLevels[i].levelNum);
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

        private void Select(int index)
        {
            if (index != editor.selectedIndex)
            {
                editor.selectedIndex = index;
                ShowList();
                return;
            }
            levels.currentLevelIndex = levels.levels[index].levelNum - 1;
            Event("!StartLevel");
            _commands.Print("board");
            PrintFields();
        }

        private void Brush(string[] words)
        {
            if (words.Length > 1)
            {
                Event("!SelectBrush");
                editor.categoryIndex = int.Parse(words[1]);
                editor.brushIndex = editor.brushCategory.startIndex;
                Event("SelectBrush!CloseBrushSelector");
                if (words.Length > 2)
                {
                    editor.brushIndex = UnityEngine.Mathf.Clamp(int.Parse(words[2]), 0, editor.brushCategory.types.Length - 1);
                }
            }
            for (int c = 0; c < editor.brushCategories.Count; c++)
            {
                var line = new System.Text.StringBuilder((c == editor.categoryIndex ? "* " : "  ") + c + ":");
                var types = editor.brushCategories[c].types;
                for (int b = 0; b < types.Length; b++)
                {
                    line.Append(c == editor.categoryIndex && b == editor.brushIndex ? " [" : " ").Append(b).Append('=').Append(types[b].spriteId)
                        .Append(c == editor.categoryIndex && b == editor.brushIndex ? "]" : "");
                }
                _out.WriteLine(line.ToString());
            }
        }

        private void Play()
        {
            editor.isActive = false;
            _host.app.GetInstance<SaveLevelSettingsSignal>().Dispatch();
            _host.app.GetInstance<UpdateItemObjectiveSettingsSignal>().Dispatch();
            _host.app.GetInstance<RemoveGameSignal>().Dispatch();
            Event("!RestartCleanup");
            Event(LevelType.GetLevelType(levels.currentLevelIndex) == LevelType.TypeID.Mini ? "!MiniRestart" : "!Restart");
        }

        private void Close(bool saveChanges)
        {
            if (saveChanges)
            {
                _host.app.GetInstance<SaveLevelSettingsSignal>().Dispatch();
                _host.app.GetInstance<UpdateItemObjectiveSettingsSignal>().Dispatch();
                _host.app.GetInstance<WriteLevelsToDiskSignal>().Dispatch();
            }
            levels.Update(_host.app.GetInstance<IConfigService>().configs["levels"]);
            Event("!CloseEditor");
            ShowList();
        }

        /// <summary>
        /// A managed view event; then the engine's part for the screens that entered or left the
        /// stack: the game's view for "Game" (GameContainerMediator removes the game when it
        /// leaves), and the HUD's input for "EditorHUD" (EditorHUDMediator switches the editor's
        /// input on half a second after it is shown, and off when it goes).
        /// </summary>
        private void Event(string managedViewEvent)
        {
            _host.Event(managedViewEvent);
            var stack = UIFlow.SplitStack(_host.uiFlow.screenStack);
            if (_hudShown && !stack.Contains("EditorHUD"))
            {
                _hudShown = false;
                _host.app.GetInstance<ActivateEditorInputSignal>().Dispatch(false);
            }
            if (stack.Contains("Game") && _host.gameView == null)
            {
                _host.OpenGame();
            }
            else if (!stack.Contains("Game") && _host.gameView != null)
            {
                _host.EndLevel();
            }
            if (!_hudShown && stack.Contains("EditorHUD"))
            {
                _hudShown = true;
                _host.Frames((int)(0.5f / HeadlessHost.FrameTime) + 1);
                _host.app.GetInstance<ActivateEditorInputSignal>().Dispatch(true);
            }
            _commands.Print("ui");
        }
    }
}
