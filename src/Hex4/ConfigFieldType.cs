/*
 * One-character field codes; "O", "X" and "-" recur in ConfigTutorialType, so a code only has
 * meaning together with its table.
 */
namespace Alsanor.Hex4
{
    public class ConfigFieldType
    {
        public const string NORMAL = "O";
        public const string EMPTY = "-";
        public const string BACKGROUND = "X";
        public const string SPAWNER = "A";
        public const string CREATOR = "C";
        public const string EXIT = "E";
        public const string ENTER = "N";
        public const string MAGNET_BACKGROUND = "m";
    }
}
