/*
 * Two setting keys, compiled into callers as literal strings.
 */
namespace Alsanor.Hex4
{
    public class ConfigKeys
    {
        public const string CONFIG_VERSION = "configVersion";
        public const string FORCE_UPDATE = "forceUpdate";
    }
}
