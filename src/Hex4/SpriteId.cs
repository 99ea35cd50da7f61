/*
 * Sprite names held as string constants, where the exact text, including case, is the value:
 * climber and wheel names start with capitals while the rest are lowercase. Several values are
 * stems ending in "_", and some values repeat, so one string can stand for more than one constant.
 */
using UnityEngine;

namespace Alsanor.Hex4
{
    public class SpriteId
    {
        /// <summary>
        /// FIELD is a stem; ENTER_FIELD below is this stem followed by "0".
        /// </summary>
        public const string FIELD = "hex_";
        public const string EXIT_FIELD = "exit";
        public const string ENTER_FIELD = "hex_0";
        /// <summary>
        /// ENTER_FIELD_EDITOR and SPAWN_CLIMBER_FIELD_EDITOR both hold "hex_entrance", so a lookup
        /// by value cannot tell them apart.
        /// </summary>
        public const string ENTER_FIELD_EDITOR = "hex_entrance";
        public const string SPAWN_CLIMBER_FIELD_EDITOR = "hex_entrance";
        public const string PURPLE_DROID = "purple_droid";
        public const string RED_DROID = "red_droid";
        public const string RAINBOW_DROID = "rainbow_droid";
        public const string BOMB = "bomb";
        public const string BULLET = "bullet";
        public const string RAINBOW = "rainbow";
        public const string DOUBLE_BOMB = "doublebomb";
        public const string RAIN_BOMB = "rainbomb";
        public const string RAIN_BULLET = "rainbullet";
        public const string BULLET_BOMB = "bulletbomb";
        public const string DOUBLE_RAINBOW = "doublerainbow";
        public const string BULLET_STAR = "bulletstar";


        /// <summary>
        /// LAYERED_ITEM and ICAN_LAYERED_ITEM share the stem "layer_"; LAYERED_BASE further down is
        /// that stem plus "2".
        /// </summary>
        public const string LAYERED_ITEM = "layer_";
        public const string ICAN_LAYERED_ITEM = "layer_";
        public const string DIRT_ITEM = "dirt_";
        public const string DROPPING_1_ITEM = "diamond1";
        public const string DROPPING_2_ITEM = "diamond2";
        public const string DROPPING_3_ITEM = "diamond3";
        public const string CAGED_COVER = "caged_";
        public const string CREATOR_FIELD = "creator_";
        public const string MAGNET_BACKGROUND = "magnet_bg";
        public const string MAGNET_COVER = "magnet";
        public const string VIRAL_ITEM = "chocolate";
        public const string VIRAL_FACTORY_ITEM = "chocolate_machine";
        /// <summary>
        /// RANDOM_GEM is "random_color", distinct from RANDOM ("random") at the end of the class.
        /// </summary>
        public const string RANDOM_GEM = "random_color";
        /// <summary>
        /// The lowercase gem colour names reappear as suffixes: QUESTION_BLUE is "question_"
        /// followed by BLUE_GEM.
        /// </summary>
        public const string BLUE_GEM = "blue";
        public const string GREEN_GEM = "green";
        public const string PINK_GEM = "pink";
        public const string LIGHTBLUE_GEM = "lightblue";
        public const string RED_GEM = "red";
        public const string YELLOW_GEM = "yellow";
        public const string GLUE= "glue";
        public const string WINDOW = "window";
        public const string BLOCKER = "blocker";
        public const string SPAWNER = "spawner";
        public const string TUTORIAL_COVER = "hexwhite";
        public const string MAP_CURRENT = "node_noN";
        public const string MAP_UNLOCKED = "node_green_noN";
        public const string MAP_LOCKED = "node_cheese_noN";
        public const string SELECTION_HIGHLIGHT = "selection_highlight";
        /// <summary>
        /// EMPTY is the literal word "empty", not an empty string.
        /// </summary>
        public const string EMPTY = "empty";

        public const string COMPANION_ICON = "icon_companion_";

        public const string BOSS = "boss";
        public const string LAYERED_BASE = "layer_2";
        public const string PORTAL_ENTRANCE = "portal_entrance";
        public const string PORTAL_EXIT = "portal_exit";
        /// <summary>
        /// Climber names are capitalised, for example "Climber_LightBlue" against the gem's
        /// "lightblue", so they cannot be built from the gem names.
        /// </summary>
        public const string CLIMBER_BLUE = "Climber_Blue";
        public const string CLIMBER_GREEN = "Climber_Green";
        public const string CLIMBER_LIGHTBLUE = "Climber_LightBlue";
        public const string CLIMBER_PINK = "Climber_Pink";
        public const string CLIMBER_RED = "Climber_Red";
        public const string CLIMBER_YELLOW = "Climber_Yellow";
        public const string CLIMBER_RANDOM = "Climber_Random";
        public const string CANNON_FIXED = "cannon_fixed_";
        public const string STONE = "stone";
        public const string CANNON_ROTATING = "cannon_rotating_";
        /// <summary>
        /// CANNON_GEM_LIGHTBLUE begins with CANNON_GEM_ and, like it, ends in "_", so both are
        /// stems.
        /// </summary>
        public const string CANNON_GEM_LIGHTBLUE = "cannon_gem_lightblue_";
        public const string CANNON_GEM_ = "cannon_gem_";
        /// <summary>
        /// WHEEL is "Wheel"; the three variants add "_4Gem", "_5Gem" and "_6Gem" to it.
        /// </summary>
        public const string WHEEL = "Wheel";
        public const string WHEEL_4GEM = "Wheel_4Gem";
        public const string WHEEL_5GEM = "Wheel_5Gem";
        public const string WHEEL_6GEM = "Wheel_6Gem";

        public const string QUESTION_BLUE = "question_blue";
        public const string QUESTION_GREEN = "question_green";
        public const string QUESTION_LIGHTBLUE = "question_lightblue";
        public const string QUESTION_PINK = "question_pink";
        public const string QUESTION_RED = "question_red";
        public const string QUESTION_YELLOW = "question_yellow";
        public const string QUESTION_RANDOM = "question_random";

        public const string RANDOM="random";
    }
}
