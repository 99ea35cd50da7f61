/*
 * Implicitly numbered 0 to 3 with None first, so None is the default.
 */
namespace Alsanor.Hex4 {
    public enum HintMessageType {
        None,

        Cascade,

        Hint,

        Companion
    }
}
