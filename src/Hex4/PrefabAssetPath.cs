/*
 * Resource paths for Unity prefabs, plus one helper that loads and places an instance. The paths
 * are relative to a Resources folder and carry no file extension, as Resources.Load expects. Most
 * name a single prefab, but those ending in "/" are folder prefixes that need a file name appended
 * before loading. GetInstance takes any full path and a parent, and returns a new child object
 * sitting at the parent's origin.
 */
using UnityEngine;

namespace Alsanor.Hex4
{
    public class PrefabAssetPath
    {
        public const string GAME = "Prefabs/Game/Game";
        public const string BOARD = "Prefabs/Game/Board";
        /// <summary>
        /// Item prefabs sit under "Prefabs/Game/Items/"; the game, board, layer and touch prefabs
        /// sit one level up in "Prefabs/Game/".
        /// </summary>
        public const string STATIC_BOARD_ITEM = "Prefabs/Game/Items/StaticBoardItem";
        public const string BOARD_ITEM_NORMAL = "Prefabs/Game/Items/NormalGemPrefab";

        public const string PORTAL_ENTRANCE = "Prefabs/Game/Items/PortalEntrancePrefab";
        public const string PORTAL_EXIT = "Prefabs/Game/Items/PortalExitPrefab";

        public const string BOARD_ITEM_BOMB = "Prefabs/Game/Items/BombPrefab";
        public const string BOARD_ITEM_DOUBLE_BOMB = "Prefabs/Game/Items/DoubleBombPrefab";
        public const string BOARD_ITEM_BULLET = "Prefabs/Game/Items/BulletPrefab";
        public const string BOARD_ITEM_BULLET_HORIZONTAL = "Prefabs/Game/Items/BulletPrefab_Horizontal";
        public const string BOARD_ITEM_BULLETSTAR = "Prefabs/Game/Items/BulletStarPrefab";
        public const string BOARD_ITEM_BULLETBOMB = "Prefabs/Game/Items/BulletBombPrefab";
        public const string BOARD_ITEM_RAINBOW = "Prefabs/Game/Items/RainbowPrefab";
        public const string BOARD_ITEM_RAINBOW_BOMB = "Prefabs/Game/Items/RainbowBombPrefab";
        public const string BOARD_ITEM_RAINBOW_BULLET = "Prefabs/Game/Items/RainbowBulletPrefab";
        public const string BOARD_ITEM_DOUBLE_RAINBOW = "Prefabs/Game/Items/DoubleRainbowPrefab";
        /// <summary>
        /// Loads FishcanPrefab; the value, not the constant's name, picks the asset.
        /// </summary>
        public const string BOARD_ITEM_LAYERED_ITEM = "Prefabs/Game/Items/FishcanPrefab";
        public const string BOARD_ITEM_ICAN = "Prefabs/Game/Items/IcanPrefab";
        public const string BOARD_ITEM_STONE = "Prefabs/Game/Items/StonePrefab";
        public const string BOARD_ITEM_CAGED_ITEM = "Prefabs/Game/Items/CagedItemPrefab";
        public const string BOARD_ITEM_VIRAL_ITEM = "Prefabs/Game/Items/ViralItemPrefab";
        public const string BOARD_ITEM_DIRT = "Prefabs/Game/Items/DirtPrefab";
        public const string BOARD_ITEM_BACKGROUND_FIELD = "Prefabs/Game/Items/BackgroundFieldPrefab";
        public const string BOARD_ITEM_DEFAULT_BACKGROUND_FIELD = "Prefabs/Game/Items/DefaultBackgroundField";
        public const string BOARD_ITEM_EXIT_FIELD = "Prefabs/Game/Items/ExitField";
        public const string BOARD_ITEM_CREATOR_FIELD = "Prefabs/Game/Items/CreatorFieldPrefab";
        public const string BOARD_ITEM_MAGNETCOVER = "Prefabs/Game/Items/MagnetCoverItemPrefab";
        public const string BOARD_ITEM_DROPPING = "Prefabs/Game/Items/DroppingItemPrefab";
        public const string BOARD_ITEM_COLUMN_BURSTER_EFFECT = "Prefabs/Game/Items/ColumnBursterEffectPrefab";
        public const string BOARD_ITEM_LAYER = "Prefabs/Game/BoardItemLayer";
        public const string BOARD_ITEM_CLIMBER = "Prefabs/Game/Items/ClimberPrefab";
        public const string BOARD_ITEM_CANNON = "Prefabs/Game/Items/CannonPrefab";
        public const string BOARD_ITEM_CANNON_GEM = "Prefabs/Game/Items/CannonGemPrefab";
        public const string BOARD_ITEM_WHEEL = "Prefabs/Game/Items/WheelPrefab";

        /// <summary>
        /// Boost views live in their own "Prefabs/Game/Boosts/" folder, apart from the UI prefix
        /// BOOSTS.
        /// </summary>
        public const string BOOST_VIEW = "Prefabs/Game/Boosts/BoostView";

        public const string BOARD_ITEM_BOSS = "Prefabs/Game/Items/BossPrefab";
        public const string BOARD_ITEM_BOSS_PART = "Prefabs/Game/Items/BossPartPrefab";
        public const string BOARD_ITEM_TUTORIAL_COVER = "Prefabs/Game/Items/TutorialCoverPrefab";
        public const string BOARD_ITEM_VIRAL_FACTORY = "Prefabs/Game/Items/ViralFactoryPrefab";
        public const string BOARD_ITEM_QUESTION = "Prefabs/Game/Items/QuestionPrefab";

        /// <summary>
        /// Companion and black hole prefabs share the Items folder with the board items.
        /// </summary>
        public const string COMPANION_ITEM_COLOR_COLLECT = "Prefabs/Game/Items/CompanionColorCollectPrefab";
        public const string COMPANION_SNAKE = "Prefabs/Game/Items/SnakePrefab";
        public const string BOARD_ITEM_BLACK_HOLE = "Prefabs/Game/Items/BlackHolePrefab";
        public const string BOARD_ITEM_BLACK_HOLE_Small = "Prefabs/Game/Items/SmallBlackHolePrefab";

        public const string TOUCH_COLLIDER = "Prefabs/Game/TouchCollider";

        public const string WORLD_MAP = "Prefabs/UI/GUIScript/WorldMap";
        public const string GAME_HUD = "Prefabs/Game/GameHUD";
        public const string CAMERA = "Prefabs/Misc/Camera";
        public const string INTRO_ANIMATION = "Prefabs/Intro/IntroAnimation";
        public const string OBJECTIVE_VIEW = "Prefabs/UI/NGUI/ObjectiveView";
        public const string COMPANION_VIEW = "Prefabs/UI/NGUI/Companion";
        public const string COMPANION_CHARACTER_VIEW = "Prefabs/UI/NGUI/CharacterScreen";
        public const string TUTORIAL_UI_VIEW = "Prefabs/UI/NGUI/TutorialUIScreen";
        public const string COMMON_TUTORIAL_UI_VIEW = "Prefabs/UI/NGUI/CommonTutorialUIScreen";
        public const string COMMON_UI_ANIMATION = "Prefabs/UI/NGUI/UIAnimationScreen";
        public const string CONNECT_VIEW = "Prefabs/UI/NGUI/ConnectView";
        public const string PREFILL_CONNECT_VIEW = "Prefabs/UI/NGUI/PrefillConnectView";
        public const string HIGHSCORE_VIEW = "Prefabs/UI/NGUI/HighscoreView";
        /// <summary>
        /// A prefix only: BOOSTS plus a name, for example "Prefabs/UI/NGUI/Boosts/" + "X", forms
        /// the loadable path.
        /// </summary>
        public const string BOOSTS = "Prefabs/UI/NGUI/Boosts/";
        public const string AVATAR_PATH = "Prefabs/Avatar/";
        public const string MINI_AVATAR_PATH = "Prefabs/Avatar/Mini/";

        /// <summary>
        /// The four MyPage values are also folder prefixes, each ending in "/".
        /// </summary>
        public const string MYPAGE_BG_PATH = "Prefabs/MyPage/BG/";
        public const string MYPAGE_ITEM_PATH = "Prefabs/MyPage/Item/";
        public const string MYPAGE_TANTOU_PATH = "Prefabs/MyPage/Tantou/";
        public const string MYPAGE_GAF_ANIMATION = "Prefabs/MyPage/Animation/";


        public const string NET_SCOUT_VIEW = "Prefabs/UI/NGUI/NetScoutScreen";
        public const string STORY_MANAGER_VIEW = "Prefabs/UI/NGUI/StoryManagerScreen";
        public const string WORLD_MAP_PREFAB_PATH = "Prefabs/UI/NGUI/WorldMap/Map";
        
        /// <summary>
        /// AVATAR_VICTORY also ends in "/", so it is a prefix inside the victory screen folder, not
        /// a prefab itself.
        /// </summary>
        public const string AVATAR_VICTORY = "Prefabs/UI/NGUI/VictoryScreen/";
        public const string IDENTITY_CONFLICT = "Prefabs/UI/NGUI/IdentityConflictScreen";

        /// <summary>
        /// Lies in "Prefabs/UI/Spine_Prefab/", outside the NGUI folder that the other screens use.
        /// </summary>
        public const string CONTINUE_PATH = "Prefabs/UI/Spine_Prefab/continue";

        /// <summary>
        /// Returns a fresh clone parented under parent, placed at its local origin with unit local
        /// scale.
        /// </summary>
        public static GameObject GetInstance(string path, Transform parent)
        {
            // If nothing is found at the path, or the asset is not a GameObject, prefab is null
            // and Instantiate throws.
            GameObject prefab = Resources.Load( path ) as GameObject;
            GameObject instance = GameObject.Instantiate( prefab ) as GameObject;
            // SetParent keeps the world position by default, so local position and scale are reset
            // only after parenting, because setting them earlier would be undone. Rotation is left
            // as SetParent leaves it, and a null parent puts the clone at the scene root, at the
            // world origin.
            instance.transform.SetParent( parent );
            instance.transform.localPosition = Vector3.zero;
            instance.transform.localScale = Vector3.one;
            return instance;
        }
    }
}
