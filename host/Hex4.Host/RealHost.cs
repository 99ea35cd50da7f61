using System;
using System.IO;
using Alsanor.Hex4;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using strange.extensions.context.impl;
using strange.extensions.injector.api;
using UnityEngine;

namespace Hex4.Host
{
    /// <summary>
    /// Does the engine's part for the app that players run, and no more: it lays out the scenes
    /// as the engine loads them ("Splash" first; "Loading" and "Main" when the code asks for them
    /// with Application.LoadLevelAdditiveAsync), runs their objects' Awake and Start, and pumps
    /// frames. "Main" holds the object tagged "Services" with every service component that
    /// BindServices looks for, and the app's root view (AppView), whose context finds the services,
    /// loads the user, syncs with the backend and starts the app. The servers are the stand-ins of
    /// stubs/Servers, keeping their data under the save folder.
    /// </summary>
    public class RealHost : HeadlessHost
    {
        public AppView appRoot { get; private set; }

        private GameObject _services;

        /// <summary>
        /// The scene's NGUI root, under which the screens are made.
        /// </summary>
        public GameObject uiRoot { get; private set; }

        private string _loadedScene;

        /// <summary>
        /// The level's context: the one of the "Game" screen's context view (made from its prefab
        /// under the app's root view) once it was built.
        /// </summary>
        public override IInjectionBinder game
        {
            get
            {
                var view = appRoot == null ? null : appRoot.GetComponentInChildren<GameContextView>();
                var context = view == null ? null : typeof(Alsanor.Hex4.ContextView).GetField("_context", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(view) as Context;
                return context != null ? context.injectionBinder : gameView != null ? base.game : null;
            }
        }

        /// <summary>
        /// A level started as a player starts it: the level's own node on the map, then the play
        /// button of the screen before the level; frames run until the board waits for input. The
        /// node is reached only while the map is the screen on top (Visible) and the loading screen
        /// is gone, and the play button only when the node opened the screen before the level (a
        /// locked level's node asks for its unlock); else what is on top is told.
        /// </summary>
        public override void StartLevel(int levelIndex)
        {
            string top = uiFlow.GetViewState("WorldMap") != UIFlow.ViewState.Visible ? topScreen
                : LoadingHandler.CurrentInstance != null ? "the loading screen" : null;
            if (top != null)
            {
                throw new InvalidOperationException("the map is not on top: " + top + " is");
            }
            PressLevelNode(levelIndex + 1);
            if (topScreen != "PreStart")
            {
                throw new InvalidOperationException("level " + (levelIndex + 1) + "'s node opened no PreStart: " + topScreen + " is on top");
            }
            Press("PreStart", "OnStart");
            for (int i = 0; i < 1000 && !(uiFlow.screenStack == "Game|GameHUD" && phase == PhaseType.ReceivingInput); i++)
            {
                Frames(1);
            }
        }

        // The last screen of the UI flow's stack.
        private string topScreen
        {
            get { return uiFlow.screenStack.Substring(uiFlow.screenStack.LastIndexOf(UIFlow.SCREEN_SEPARATOR) + 1); }
        }

        /// <summary>
        /// The map's node of the level (1-based) pressed, as its button calls: a lock node's
        /// WorldMapPath_New.OnLevelLockClicked, a boss node's OnBossLevelClicked, any other's
        /// WorldMapRoot_New.OnLevelClick; then frames run.
        /// </summary>
        public void PressLevelNode(int level)
        {
            var map = (WorldMapView_New)FindView("WorldMap");
            var node = Array.Find(map.GetComponentsInChildren<WorldMapLevelView_New>(), n => n.levelIndex == level);
            var path = node.GetComponentInParent<WorldMapPath_New>();
            if (node is WorldMapLevelLockView)
            {
                path.OnLevelLockClicked((WorldMapLevelLockView)node);
            }
            else if (node is WorldMapBossLevelView)
            {
                path.OnBossLevelClicked((WorldMapBossLevelView)node);
            }
            else
            {
                map.worldmap.OnLevelClick(node);
            }
            Frames(PressFrames);
        }

        private new PhaseType phase
        {
            get { return game == null ? PhaseType.None : base.phase; }
        }

        /// <summary>
        /// The player's finger down on one cell of the board and up on its neighbour.
        /// </summary>
        public override void Drag(int fromIndex, int toIndex)
        {
            Touch(fromIndex, toIndex);
        }

        /// <summary>
        /// The player's finger down and up on a cell of the board.
        /// </summary>
        public override void Tap(int index)
        {
            Touch(index, index);
        }

        private void Touch(int downIndex, int upIndex)
        {
            var board = (BoardView)FindView("BoardView");
            board.OnTouchDown(downIndex);
            board.OnTouchUp(upIndex);
            FramesUntilInput();
        }

        protected override System.Collections.Generic.IEnumerable<GameObject> roots
        {
            get
            {
                if (uiRoot != null)
                {
                    yield return uiRoot;
                }
                if (appRoot != null)
                {
                    yield return appRoot.gameObject;
                }
                if (gameView != null)
                {
                    yield return gameView.gameObject;
                }
            }
        }

        /// <summary>
        /// How often the app restarted itself (scene "Restart", e.g. after a GM command).
        /// </summary>
        public int restarts { get; private set; }

        /// <summary>
        /// The scene's text asset of the characters that the price labels' font has (PaymentService
        /// keeps only these of a store's price text).
        /// </summary>
        public const string PriceFontCharacters = "0123456789.,$\u20ac\u00a3\u00a5\uffe5ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz";

        /// <summary>
        /// The app context's injector once the root view built it (null before).
        /// </summary>
        public override IInjectionBinder app
        {
            get { return Context.firstContext == null ? null : Context.firstContext.injectionBinder; }
        }

        /// <summary>
        /// True once InitApp ran and the UI flow shows a screen.
        /// </summary>
        public bool started
        {
            get { return app != null && app.GetInstance<IUIFlow>().screenStack.Length > 0; }
        }

        /// <summary>
        /// Starts the app in the given folder (the code reads ../../configs from the working
        /// directory, so that is host/Hex4.Host), keeping the device's save and the servers' data in
        /// saveFolder, and pumps frames until the app shows its first screen (at most maxFrames).
        /// </summary>
        public static RealHost Start(string hostFolder, string saveFolder, int maxFrames = 1000)
        {
            Directory.SetCurrentDirectory(hostFolder);
            EngineLoop.ResourcesRoot = Path.GetFullPath(Path.Combine(hostFolder, "../../Resources"));
            EngineLoop.SaveFolder = saveFolder;

            Servers.GameBackend.DataFolder = Path.Combine(EngineLoop.SaveFolder, "backend");
            Servers.GameServer.DataFolder = Path.Combine(EngineLoop.SaveFolder, "gameserver");
            Alsanor.Services.SBS.Networking.SbsClient.server = Servers.GameBackend.Handle;
            Pitaya.Services.PitayaService.server = Servers.GameServer.Handle;
            Alsanor.InAppPurchase.Store.server = Servers.AppStore.Handle;

            var host = new RealHost();
            host.LoadScene("Splash");
            for (int i = 0; i < maxFrames && !host.started; i++)
            {
                host.Frames(1);
            }
            return host;
        }

        /// <summary>
        /// Frames as the engine runs them; the app's TickService sends FrameUpdateSignal in its own
        /// Update. A scene the code asked for is laid out after the frame.
        /// </summary>
        public override void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                EngineLoop.Frame(FrameTime);
                if (EngineLoop.RequestedScene != null && EngineLoop.RequestedScene != _loadedScene)
                {
                    LoadScene(EngineLoop.RequestedScene);
                }
            }
        }

        private void LoadScene(string scene)
        {
            _loadedScene = scene;
            switch (scene)
            {
                case "Splash":
                    LayOutSplash();
                    break;
                case "Loading":
                    LayOutLoading();
                    break;
                case "Main":
                    LayOutMain();
                    break;
                case "Restart":
                    // The device's restart: every object and the contexts go, and the app starts anew.
                    Stop();
                    restarts++;
                    LoadScene("Splash");
                    break;
                default:
                    Console.WriteLine("RealHost: no scene " + scene);
                    break;
            }
        }

        /// <summary>
        /// The typed commands of the real start (the others are Commands'); false when the line is
        /// none of them.
        ///   gm NAME [ARG]  the operator's command for this player (ExecuteGMCommand's names:
        ///                  SetStars 3,2,1, SetCurrency 80 ...), which the world map takes in at
        ///                  every other showing (CommandBucketService.Sync)
        ///   background, foreground   the player leaves the app and comes back; the notifications
        ///                  then scheduled on the device are printed
        /// </summary>
        public bool Run(string line, TextWriter output)
        {
            string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words[0] != "gm" && words[0] != "background" && words[0] != "foreground")
            {
                return false;
            }
            try
            {
                if (words[0] == "gm")
                {
                    GMCommand(words[1], words.Length > 2 ? words[2] : null);
                }
                else
                {
                    Pause(words[0] == "background");
                    PrintNotifications(output);
                }
            }
            catch (Exception e)
            {
                output.WriteLine("error: " + e.Message);
            }
            return true;
        }

        /// <summary>
        /// The maker's operator adds the command to the player's "Command" bucket on the backend;
        /// the world map syncs the bucket when it is shown and hands new commands on at every other
        /// showing. The commands that change the player's progress make the app restart itself
        /// (the "Restart" scene); frames run until it is back, or for a second when nothing takes
        /// the command in.
        /// </summary>
        public void GMCommand(string name, string arg)
        {
            string userId = Alsanor.Services.SBS.Authentication.GetUserContext().user_id;
            var read = JObject.Parse(Servers.GameBackend.Handle("kv/read",
                new JObject { { "bucket", "Command" }, { "user_id", userId } }.ToString()));
            // A bucket the app synced empty holds "null".
            var commands = ((bool)read["found"] ? JToken.Parse((string)read["data"] ?? "[]") : null) as JArray ?? new JArray();
            commands.Add(new JObject {
                { "id", Guid.NewGuid().ToString("N") },
                { "name", name },
                { "args", arg == null ? new JArray() : new JArray(arg) },
                { "created_at", DateTimeOffset.UtcNow.ToUnixTimeSeconds() },
                { "completed_at", 0 },
                { "success", false }
            });
            Servers.GameBackend.Handle("kv/write", new JObject {
                { "bucket", "Command" }, { "user_id", userId }, { "data", commands.ToString(Formatting.None) },
                { "format_version", CommandBucketService.FORMAT_VERSION }, { "etag", read["etag"] }
            }.ToString());
            FramesUntilRestarted(30);
        }

        /// <summary>
        /// Frames while the app shows no restart, at most maxFrames; after a restart, frames until
        /// it shows its first screen again.
        /// </summary>
        public void FramesUntilRestarted(int maxFrames)
        {
            int restartsBefore = restarts;
            for (int i = 0; i < maxFrames && restarts == restartsBefore; i++)
            {
                Frames(1);
            }
            for (int i = 0; i < 1000 && restarts != restartsBefore && !started; i++)
            {
                Frames(1);
            }
        }

        /// <summary>
        /// The engine's OnApplicationPause when the player leaves the app (true; also when the app
        /// is closed, as on a device) or comes back (false), sent to the services, whose life-cycle
        /// service tells the app (GoToBackgroundSignal: AppMediator saves the player to the backend;
        /// AwakeFromBackgroundSignal).
        /// </summary>
        public void Pause(bool paused)
        {
            if (_services != null)
            {
                _services.SendMessage("OnApplicationPause", paused, SendMessageOptions.DontRequireReceiver);
            }
            Frames(1);
        }

        /// <summary>
        /// The local notifications scheduled on the device (the engine's scheduler), in order.
        /// </summary>
        public void PrintNotifications(TextWriter output)
        {
            var scheduled = UnityEngine.iOS.NotificationServices.scheduledLocalNotifications;
            output.WriteLine("NOTIFICATIONS " + scheduled.Length);
            foreach (var notification in scheduled)
            {
                output.WriteLine("  " + notification.fireDate.ToString("yyyy-MM-dd HH:mm:ss") + "  " + notification.alertAction + ": " + notification.alertBody);
            }
        }

        // The splash logo, fading in; it asks for "Loading".
        private void LayOutSplash()
        {
            var splash = Inactive("Splash");
            splash.AddComponent<SplashLoading>().logo = Child(splash, "Logo", true).AddComponent<UITexture>();
            splash.SetActive(true);
        }

        // The loading scene: LoadingHandler (SBS, tracking, the main-thread dispatcher, the safe
        // start marker), its loading view, and the intro whose pause asks for "Main".
        private void LayOutLoading()
        {
            var handlerObject = Inactive("LoadingHandler");
            var loadingView = Inactive("LoadingView", handlerObject);
            handlerObject.AddComponent<LoadingHandler>().loadingView = loadingView;

            var progress = Inactive("LoadingProgress", handlerObject);
            progress.AddComponent<LoadingProgress>().progressBar = Child(progress, "Bar", true).AddComponent<UISprite>();
            progress.SetActive(true);

            var introObject = Inactive("Intro");
            var intro = introObject.AddComponent<IntroAnimationController>();
            intro.loader_corners = Child(introObject, "LoaderCorners", true).AddComponent<Animator>();
            intro.center_jp = Child(introObject, "CenterJP", false).AddComponent<Animator>();
            intro.center_en = Child(introObject, "CenterEN", false).AddComponent<Animator>();

            handlerObject.SetActive(true);
            introObject.SetActive(true);
        }

        // The main scene: the services object, the board's sprite registry, the help desk's object
        // (tagged "Helpshift"), the NGUI root (tagged "UIRoot") that the screens are made under, and
        // the app's root view.
        private void LayOutMain()
        {
            var services = _services = Inactive("Services");
            services.tag = "Services";
            services.AddComponent<TickService>();
            services.AddComponent<LifeCycleService>();
            services.AddComponent<SbsCoreService>();
            services.AddComponent<TrackingService>();
            services.AddComponent<ConfigService>();
            services.AddComponent<UserDataService>();
            services.AddComponent<CommandBucketService>();
            services.AddComponent<LocalizationService>();
            services.AddComponent<ImageCachingService>();
            services.AddComponent<Pitaya.Services.PitayaService>();
            services.AddComponent<FacebookService>();
            services.AddComponent<NotificationService>();
            services.AddComponent<PaymentService>().supportCharacterAsset = new TextAsset(PriceFontCharacters);
            services.AddComponent<AudioService>().audioRegistry = LayOutAudio(services);
            services.AddComponent<SocialIdentityService>();
            services.AddComponent<AchievementsService>();

            // The board's sprites, found by their tag (no art is bundled here, so it holds none).
            var sprites = Child(services, "SpriteRegistry", true);
            sprites.tag = RegistryView.SPRITE_REGISTRY_TAG;
            sprites.AddComponent<SpriteRegistry>();

            // The help desk (the Helpshift SDK's script), found by its tag.
            var helpshift = Inactive("Helpshift");
            helpshift.tag = "Helpshift";
            helpshift.AddComponent<HelpshiftExampleScript>();

            uiRoot = Inactive("UI Root");
            uiRoot.tag = Alsanor.Strange.Mediators.ViewUtilitites.UI_ROOT_TAG;
            uiRoot.AddComponent<NGUIRootView>();
            // The mask over the screens that takes the touches while the UI is locked.
            uiRoot.AddComponent<NGUIMask>().mask = Child(uiRoot, "Mask", false);

            var appObject = Inactive("App");
            appRoot = appObject.AddComponent<AppView>();
            appRoot.appBackgroundView = LayOutBackground(appObject);
            appRoot.uiAnimationView_ugui = LayOutUIAnimation(appObject);

            services.SetActive(true);
            helpshift.SetActive(true);
            uiRoot.SetActive(true);
            appObject.SetActive(true);
        }

        // The picture behind the map and the board, with its last hurrah overlay and editor grid.
        private static BackgroundView LayOutBackground(GameObject app)
        {
            var background = Child(app, "Background", true);
            var view = background.AddComponent<BackgroundView>();
            view.backgroundTexture = Child(background, "Texture", true).AddComponent<UITexture>();
            view.lastHurrahEffect = Child(background, "LastHurrah", false);
            view.editorGrid = Child(background, "EditorGrid", false);
            return view;
        }

        // The uGUI layer that flies the chosen items onto the board: groups of one to four slots.
        private static UIAnimationView_UGUI LayOutUIAnimation(GameObject app)
        {
            var layer = Child(app, "UIAnimation_UGUI", true);
            var view = layer.AddComponent<UIAnimationView_UGUI>();
            view.canvas = Child(layer, "Canvas", false);
            view.aniPanel = Child(view.canvas, "AniPanel", true);
            view.itemsOne = Slots(view.aniPanel, "One", 1);
            view.itemsTwo = Slots(view.aniPanel, "Two", 2);
            view.itemsThree = Slots(view.aniPanel, "Three", 3);
            view.itemsFour = Slots(view.aniPanel, "Four", 4);
            return view;
        }

        private static SpriteRenderer[] Slots(GameObject parent, string name, int count)
        {
            var slots = new SpriteRenderer[count];
            for (int i = 0; i < count; i++)
            {
                slots[i] = Child(parent, name + i, true).AddComponent<SpriteRenderer>();
            }
            return slots;
        }

        // The audio service's registry: the sound source, no clips (none are bundled here) and a
        // music stream for each MusicStreamId, in its order.
        private static AudioRegistry LayOutAudio(GameObject services)
        {
            var audio = Child(services, "Audio", true);
            var registry = audio.AddComponent<AudioRegistry>();
            registry.soundAudioSource = audio.AddComponent<AudioSource>();
            registry.audioMap = new System.Collections.Generic.List<EventAudioClip>();
            var ids = (MusicStreamId[])Enum.GetValues(typeof(MusicStreamId));
            registry.musicStreams = new MusicStream[ids.Length];
            foreach (var id in ids)
            {
                var stream = Child(audio, "Music" + id, true);
                stream.AddComponent<AudioSource>();
                registry.musicStreams[(int)id] = stream.AddComponent<MusicStream>();
            }
            return registry;
        }

        private static GameObject Inactive(string name, GameObject parent = null)
        {
            var go = new GameObject(name);
            go.SetActive(false);
            if (parent != null)
            {
                go.transform.SetParent(parent.transform, false);
            }
            return go;
        }

        private static GameObject Child(GameObject parent, string name, bool active)
        {
            var go = Inactive(name, parent);
            go.SetActive(active);
            return go;
        }
    }
}
