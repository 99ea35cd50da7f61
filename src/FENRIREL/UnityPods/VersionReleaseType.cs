/*
 * Release stages numbered 0 to 3, with Final as 0 and so the default value.
 */
namespace FENRIREL.UnityPods {

    public enum VersionReleaseType {
        Final = 0,

        ReleaseCandidate = 1,

        Beta = 2,

        Alpha = 3
    }
}
