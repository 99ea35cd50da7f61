/*
 * Holds shared constants: a config resource path, a file name, the hex field's six sides and the
 * default board width and height.
 */
using UnityEngine;

namespace Alsanor.Hex4
{
	public class AppConstants
	{
		public const string BUNDLE_VERSION = "1.1.3";

		public const string BUILD_ENVIRONMENT_CONFIG_PATH = "BuildEnvironmentConfig";
		public const string SAFE_STARTUP_FILE_NAME = "safe_startup";

		public const int FIELD_SIDES = 6;
		public const int DEFAULT_WIDTH = 7;
		public const int DEFAULT_HEIGHT = 11;
	}
}
