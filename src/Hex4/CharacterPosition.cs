/*
 * Positions numbered 0 to 3; off is 0, so a default value is off.
 */
namespace Alsanor.Hex4 {
    public enum CharacterPosition {
        off = 0,
        bottom = 1,
        middle = 2,
        top = 3
    }
}
