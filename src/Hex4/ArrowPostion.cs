/*
 * Arrow positions numbered 0 to 4; None is 0, so it is the default.
 */
namespace Alsanor.Hex4 {
    public enum ArrowPostion{
        None = 0,

        Companion = 1,

        Boost1 = 2,

        Boost2 = 3,

        Boost3 = 4
    }
}
