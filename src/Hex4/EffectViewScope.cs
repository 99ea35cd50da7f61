/*
 * Scopes implicitly numbered 0 to 2; Default is 0 and also the default value.
 */
namespace Alsanor.Hex4 {
    public enum EffectViewScope {

        Default,

        Nested,

        Global
    }
}
