using System;
using System.IO;
using Alsanor.Hex4;
using strange.extensions.context.impl;
using strange.extensions.injector.api;
using UnityEngine;

namespace Hex4.Host
{
    /// <summary>
    /// Does the engine's part for the headless app and no more: lays out the root object with
    /// HeadlessAppView on it (the engine runs its Awake, which builds the app context and starts the
    /// app), pumps frames (the engine's Update, coroutines and invokes, then the headless tick
    /// service's FrameUpdateSignal, as TickService does on a device) and hands the user's input on.
    /// </summary>
    public class HeadlessHost
    {
        public const float FrameTime = 1f / 30f;

        public HeadlessAppView appView { get; private set; }

        /// <summary>
        /// The app context's injector, through which the start reaches the app's signals and models.
        /// </summary>
        public virtual IInjectionBinder app
        {
            get { return ((Context)appView.context).injectionBinder; }
        }

        /// <summary>
        /// Starts the headless app in the given folder (the code reads ../../configs from the working
        /// directory, so that is host/Hex4.Host), keeping its save in saveFolder.
        /// </summary>
        public static HeadlessHost Start(string hostFolder, string saveFolder)
        {
            Directory.SetCurrentDirectory(hostFolder);
            EngineLoop.ResourcesRoot = Path.GetFullPath(Path.Combine(hostFolder, "../../Resources"));
            EngineLoop.SaveFolder = saveFolder;

            var host = new HeadlessHost();
            var root = new GameObject("App");
            host.appView = root.AddComponent<HeadlessAppView>();
            host.Frames(1);
            return host;
        }

        public virtual void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                EngineLoop.Frame(FrameTime);
                var tick = app.GetInstance<ITickService>();
                if (tick.frameUpdateSignal != null)
                {
                    tick.frameUpdateSignal.Dispatch(Time.deltaTime);
                }
            }
        }

        /// <summary>
        /// A managed view event, as a view sends it ("!LoadingMap", "Game!Won").
        /// </summary>
        public void Event(string managedViewEvent)
        {
            app.GetInstance<ManagedViewEventSignal>().Dispatch(managedViewEvent);
            Frames(1);
        }

        public HeadlessGameView gameView { get; private set; }

        /// <summary>
        /// The game context's injector, once a level was started.
        /// </summary>
        public virtual IInjectionBinder game
        {
            get { return ((Context)gameView.context).injectionBinder; }
        }

        /// <summary>
        /// Starts a level as the app does: the chosen level set in the level list, the game's root
        /// view awakened under the app's context (it builds the game context and the board), the
        /// level's own views laid out under it, then StartGameSignal; then frames until the board
        /// waits for input.
        /// </summary>
        public virtual void StartLevel(int levelIndex)
        {
            if (gameView != null)
            {
                EndLevel();
            }
            app.GetInstance<Alsanor.Hex4.ILevelList>().currentLevelIndex = levelIndex;
            // The game's view with the level's own views inside it: the companion with the boost
            // bar and its bubble, from their prefab; the game's context mediates them with it.
            var gameObject = new GameObject("Game");
            gameObject.SetActive(false);
            UnityEngine.Object.Instantiate(Resources.Load<GameObject>(PrefabAssetPath.COMPANION_VIEW), gameObject.transform);
            gameView = gameObject.AddComponent<HeadlessGameView>();
            gameObject.SetActive(true);
            game.GetInstance<StartGameSignal>().Dispatch();
            FramesUntilInput();
        }

        /// <summary>
        /// Removes the game as the app does when it leaves a level.
        /// </summary>
        public void EndLevel()
        {
            game.GetInstance<RemoveGameSignal>().Dispatch();
            UnityEngine.Object.Destroy(gameView.gameObject);
            gameView = null;
            Frames(1);
        }

        public PhaseType phase
        {
            get { return game.GetInstance<IGamePhases>().currentType; }
        }

        // The phases in which the game waits for the player: a move, a boost's or the companion's
        // target, or a screen of the round's end.
        private static readonly PhaseType[] WaitingForPlayer =
        {
            PhaseType.ReceivingInput, PhaseType.ActivatingBoost, PhaseType.ActivatingCompanion, PhaseType.Winning, PhaseType.Losing
        };

        /// <summary>
        /// Pumps frames until the game waits for the player, or at most maxFrames.
        /// </summary>
        public int FramesUntilInput(int maxFrames = 3000)
        {
            // A target given to the companion or a boost goes off after its flight: while the
            // game still waits for the target, frames run for that long.
            PhaseType target = phase == PhaseType.ActivatingCompanion || phase == PhaseType.ActivatingBoost ? phase : PhaseType.None;
            int frames = 0;
            do
            {
                Frames(1);
                frames++;
            } while ((Array.IndexOf(WaitingForPlayer, phase) < 0 || (phase == target && frames < TargetFrames)) && frames < maxFrames);
            return frames;
        }

        /// <summary>
        /// The longest flight of a skill to its target: five seconds.
        /// </summary>
        private const int TargetFrames = 150;

        /// <summary>
        /// A drag from one cell to its neighbour, as the board view hands it on.
        /// </summary>
        public virtual void Drag(int fromIndex, int toIndex)
        {
            game.GetInstance<HandleDragInputSignal>().Dispatch(new PairData(fromIndex, toIndex));
            FramesUntilInput();
        }

        /// <summary>
        /// A tap on a cell, as the board view hands it on.
        /// </summary>
        public virtual void Tap(int index)
        {
            game.GetInstance<HandleTapInputSignal>().Dispatch(index);
            FramesUntilInput();
        }

        /// <summary>
        /// The companion's button (CompanionView.OnActivate); then frames until the board waits for
        /// the player. False when the button is not shown or not enabled (it takes no click then).
        /// </summary>
        public bool ActivateCompanion()
        {
            var companion = FindView("CompanionView") as CompanionView;
            var button = companion == null ? null : companion.activateButton;
            if (button == null || !button.gameObject.activeInHierarchy || !button.activateButton.isEnabled)
            {
                return false;
            }
            return PressAndWait("CompanionView", "OnActivate");
        }

        /// <summary>
        /// The boost bar's button (1-based, BoostsView.TriggerBoost); then frames until the board
        /// waits for the player.
        /// </summary>
        public bool Boost(int button)
        {
            return PressAndWait("BoostsView", "TriggerBoost", "Boost" + button);
        }

        /// <summary>
        /// The boost bubble's accept button; then frames until the board waits for the player.
        /// </summary>
        public bool AcceptBoost()
        {
            return PressAndWait("BoostBubbleView", "AcceptBoost");
        }

        private bool PressAndWait(string target, string method, params string[] args)
        {
            bool pressed = Press(target, method, args);
            FramesUntilInput();
            return pressed;
        }

        /// <summary>
        /// The objects of the scene that the screens and the level's views are made under.
        /// </summary>
        protected virtual System.Collections.Generic.IEnumerable<GameObject> roots
        {
            get
            {
                yield return appView.gameObject;
                if (gameView != null)
                {
                    yield return gameView.gameObject;
                }
            }
        }

        /// <summary>
        /// The view that a player sees as target: the open screen of that id (the view made from
        /// the screen's prefab), else the shown view of that class; null when there is none.
        /// </summary>
        public Component FindView(string target)
        {
            UIScreen screen;
            string prefabId = uiFlow.screens != null && uiFlow.screens.TryGetValue(target, out screen) ? screen.prefabId : null;
            foreach (var root in roots)
            {
                foreach (var view in root.GetComponentsInChildren<Component>())
                {
                    var mediatable = view as Alsanor.Strange.Mediators.IMediatableView;
                    if (prefabId != null ? mediatable != null && mediatable.viewId == prefabId : view.GetType().Name == target)
                    {
                        return view;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// A button of a view pressed, as NGUI's click calls the view's public method that the
        /// button names (with the button's arguments, read as the method's parameter types; an
        /// object of the screen by its path below the view); then frames run. False when the view is not shown or has no such method.
        /// </summary>
        public bool Press(string target, string method, params string[] args)
        {
            var view = FindView(target);
            var call = view == null ? null : Array.Find(view.GetType().GetMethods(), m => m.Name == method && m.GetParameters().Length == args.Length);
            if (call == null)
            {
                return false;
            }
            var parameters = call.GetParameters();
            var values = new object[args.Length];
            for (int i = 0; i < args.Length; i++)
            {
                var type = parameters[i].ParameterType;
                if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
                {
                    // An object of the screen, by its path below the view.
                    var part = view.transform.FindChild(args[i]);
                    values[i] = part == null ? null : type == typeof(GameObject) ? (object)part.gameObject : part.GetComponent(type);
                }
                else
                {
                    values[i] = type.IsEnum ? Enum.Parse(type, args[i]) : Convert.ChangeType(args[i], type, System.Globalization.CultureInfo.InvariantCulture);
                }
            }
            try
            {
                call.Invoke(view, values);
            }
            catch (System.Reflection.TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            Frames(PressFrames);
            return true;
        }

        /// <summary>
        /// The frames that run after a press: a second, for the screens' animations.
        /// </summary>
        public const int PressFrames = 30;

        public IUIFlow uiFlow
        {
            get { return app.GetInstance<IUIFlow>(); }
        }

        /// <summary>
        /// Ends the app: destroys every object and the contexts, so that another start begins anew.
        /// </summary>
        public void Stop()
        {
            EngineLoop.Reset();
            if (Context.firstContext != null)
            {
                Context.firstContext.RemoveContext(Context.firstContext);
            }
        }

        /// <summary>
        /// The folder of the start, found from the working directory or the program's folder.
        /// </summary>
        public static string FindHostFolder()
        {
            foreach (var start in new[] { Directory.GetCurrentDirectory(), System.AppContext.BaseDirectory })
            {
                for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                {
                    if (File.Exists(Path.Combine(dir.FullName, "Hex4.slnx")))
                    {
                        return Path.Combine(dir.FullName, "host", "Hex4.Host");
                    }
                }
            }
            throw new DirectoryNotFoundException("Hex4.slnx not found above " + Directory.GetCurrentDirectory());
        }
    }
}
