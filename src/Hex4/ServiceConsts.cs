/*
 * Groups service ids, public keys, key-value bucket names, tracking hosts and channel strings as
 * compile-time constants, plus one field that is set at run time. The consts are copied into
 * calling assemblies when they are built.
 */
namespace Alsanor.Hex4
{
    public static class ServiceConsts
    {
        public const string SBS_ID_CI = "YOUR_SBS_ID_CI";
        public const string SBS_ID_STAGING = "YOUR_SBS_ID_STAGING";
        public const string SBS_ID_PRODUCTION = "YOUR_SBS_ID_PRODUCTION";

        public const string SBS_PUBLIC_KEY_CI = "YOUR_SBS_PUBLIC_KEY_CI";

        public const string SBS_PUBLIC_KEY_STAGING = "YOUR_SBS_PUBLIC_KEY_STAGING";

        public const string SBS_PUBLIC_KEY_PRODUCTION = "YOUR_SBS_PUBLIC_KEY_PRODUCTION";

        public const string GOOGLE_PLAY_STORE_PUBLIC_KEY = "YOUR_GOOGLE_PLAY_STORE_PUBLIC_KEY";

        public const string SBS_KV_BUCKET_USER_DATA = "userData";
        public const string SBS_KV_BUCKET_COMMAND   = "Command";
        public const string SBS_KV_BUCKET_RECORD    = "Record";

        public const string FB_ID_CI = "YOUR_FB_APP_ID_STAGING";
        public const string FB_ID_STAGING = "YOUR_FB_APP_ID_STAGING";
        public const string FB_ID_PRODUCTION = "YOUR_FB_APP_ID_PRODUCTION";

        public const string TRACKING_HOST      = "tracking.example/w";
        public const string TRACKING_HOST_TEST = "tracking-test.example/w";

        /// <summary>
        /// Channel values are strings, not integers, so they compare as text.
        /// </summary>
        public const string ANDROID_CHANNEL_JP = "1";
        public const string ANDROID_CHANNEL_GLOBAL = "2";

        public const string IOS_CHANNEL_DEFAULT = "3";

        /// <summary>
        /// This is the only non-const member. It is a mutable static field, null until some code
        /// assigns it, and shared by every reader with no lock around it. Unlike the consts, it is
        /// read at run time, so a new value reaches callers without recompiling.
        /// </summary>
        public static string CurrentSbsId;
    }
}
