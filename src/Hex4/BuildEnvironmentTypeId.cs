/*
 * Build environments implicitly numbered 0 to 3; Unknown is 0 and so the default.
 */
namespace Alsanor.Hex4 {
    public enum BuildEnvironmentTypeId {
        Unknown,

        CI,

        Staging,

        Production
    }
}
