/*
 * Authentication progress numbered 0 to 2; NotAuthenticated is 0 and so the default.
 */
namespace Alsanor.Hex4 {
    public enum AuthState {
        NotAuthenticated = 0,

        Authenticating = 1,

        Authenticated = 2
    }
}
