/*
 * Six colors numbered 0 to 5, then None (6) and Random (7); default(ColorId) is Color0, not None.
 */
namespace Alsanor.Hex4 {
    public enum ColorId {
        Color0 = 0,

        Color1 = 1,

        Color2 = 2,

        Color3 = 3,

        Color4 = 4,

        Color5 = 5,

        None = 6,

        Random = 7
    }
}
