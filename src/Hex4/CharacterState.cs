/*
 * States numbered 0 to 4; idle is 0 and therefore the default value.
 */
namespace Alsanor.Hex4 {
    public enum CharacterState {
        idle = 0,
        idle_50 = 1,
        idle_75 = 2,
        loaded = 3,
        boost_launch = 4
    }
}
