/*
 * Two input kinds: Tap (0, the default) and Swap (1).
 */
namespace Alsanor.Hex4 {
    public enum CompanionInputType { Tap, Swap }
}
