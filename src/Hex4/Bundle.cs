namespace Alsanor.Hex4
{
    /// <summary>
    /// The app bundle's version for tracking, from the build settings asset; the build carries no
    /// number of its own beside its version.
    /// </summary>
    public static class Bundle
    {
        public static string version
        {
            get { return BuildEnvironmentConfig.current.appVersion; }
        }

        public static string build
        {
            get { return BuildEnvironmentConfig.current.appVersion; }
        }
    }
}
