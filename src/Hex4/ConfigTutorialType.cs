/*
 * Tutorial codes; all three also appear in ConfigFieldType.
 */
namespace Alsanor.Hex4
{
    public class ConfigTutorialType
    {
        public const string COVER = "O";
        public const string BLOCKER = "X";
        public const string EMPTY = "-";
    }
}
