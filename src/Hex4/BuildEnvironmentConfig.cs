using UnityEngine;

namespace Alsanor.Hex4
{
    /// <summary>
    /// Build settings asset, loaded from Resources at AppConstants.BUILD_ENVIRONMENT_CONFIG_PATH.
    /// current is null when the build has no such asset.
    /// </summary>
    public class BuildEnvironmentConfig : ScriptableObject
    {
        public BuildEnvironmentTypeId buildEnvironment;
        public string appVersion;
        /// <summary>Distribution channel id sent to the game server.</summary>
        public string channel;
        /// <summary>Shown after the version in the settings screen.</summary>
        public string quality;

        private static BuildEnvironmentConfig _current;
        private static bool _loaded;

        public static BuildEnvironmentConfig current
        {
            get
            {
                if (!_loaded)
                {
                    _loaded = true;
                    _current = Resources.Load<BuildEnvironmentConfig>(AppConstants.BUILD_ENVIRONMENT_CONFIG_PATH);
                }
                return _current;
            }
        }
    }
}
