/*
 * One-character cover codes; case matters, since "p" and "P" name different portal ends.
 */
namespace Alsanor.Hex4
{
    public class ConfigCoverType
    {
        public const string CAGED = "#";
        public const string EMPTY = "-";
        public const string MAGNET = "M";
        public const string PORTAL_ENTRANCE = "p";
        public const string PORTAL_EXIT = "P";
        public const string SPAWN_CLIMBER = "S";
    }
}
