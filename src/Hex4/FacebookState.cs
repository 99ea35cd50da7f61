/*
 * Login states numbered 0 to 2; LoggedOut is 0, so an unset value reads as logged out.
 */
namespace Alsanor.Hex4 {
    public enum FacebookState {
        LoggedOut = 0,

        LoggingIn = 1,

        LoggedIn = 2,
    }
}
