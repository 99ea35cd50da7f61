/*
 * String names of config sections and keys. They are const, so each use compiles the literal into
 * the calling code, and a changed value reaches other assemblies only after they are recompiled.
 * Constant names and values often differ, and lookups depend on the value: LEVEL_UNLOCK is
 * "level_lock" and MP_Postion_Forbidden is "mp_forbid".
 */
namespace Alsanor.Hex4
{
    public class ConfigId
    {
        public const string GENERAL = "general";
        public const string SETTINGS = "settings";
        public const string LEVELS = "levels";
        public const string WORLDS = "worlds";
        public const string UI = "ui";
        public const string EDITOR = "editor";
        public const string PRICING = "pricing";
        public const string TUTORIALS = "tutorials";
        public const string BOOSTS = "boosts";
        public const string CONTENT = "content";
        /// <summary>
        /// LEVEL_NAME and the postGamePackages pair are camelCase, unlike the snake_case values
        /// below; the exact spelling is the key.
        /// </summary>
        public const string LEVEL_NAME = "levelName";
        public const string POST_GAME_PACKAGES = "postGamePackages";
        public const string POST_GAME_PACKAGES_DISCOUNT = "postGamePackagesDiscount";
        public const string GAME = "game";
        public const string PRICE = "price";
        public const string MOVES = "moves";
        public const string LEVEL_UNLOCK = "level_lock";
        public const string UNLOCK_CONFIG = "unlock_config";
        public const string MISSION_CONFIG = "mission_config";
        public const string PUZZLE_MISSION = "puzzle_mission";
        public const string LOGIN_ACTIVITY_CONFIG = "login_activity_config";
        public const string AVATAR_ITEM = "avatar_item";
        public const string BUFF = "buff_config";
        public const string CHARACTER = "characterinfo";
        public const string MINICHARACTER = "minicharinfo";
        public const string SKILL = "skillconfig";
        public const string ANIMATION = "animation";
        public const string GACHA = "gachaconfig";
        public const string THEME_LEVEL = "themeconfig";
        public const string CUSTOM_LEVEL = "levels_custom";
        public const string DICE_BUFF = "lucky_bonus";
        public const string BONUS_BUFF = "super_bonus";
        public const string NOTICE = "notice_config";
        public const string ACTIVITY = "activity_config";
        public const string MP_BG = "mp_bg";
        /// <summary>
        /// The MP_ names use mixed case, but all five values are lowercase with an "mp_" prefix.
        /// </summary>
        public const string MP_ItemWeight = "mp_item";
        public const string MP_Postion_Forbidden = "mp_forbid";
        public const string MP_RecipeWeight = "mp_recipe";
        public const string MP_AvatarWeight = "mp_avatar";
        public const string REWARD = "reward_config";
        public const string LOCAL_MAIL = "local_mail";
        /// <summary>
        /// The last three values are short lowercase tags; "zh_hant" uses an underscore, not a
        /// hyphen.
        /// </summary>
        public const string EN = "en";
        public const string JP = "jp";
        public const string ZH_HANT = "zh_hant";
    }
}
