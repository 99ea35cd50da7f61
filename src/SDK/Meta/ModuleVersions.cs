/*
 * Holds a static pair of name and version strings for each of two modules. The fields are readonly
 * and set when each class is initialized.
 */
namespace Alsanor.SDK.Meta
{
    public static class Alsanor_Tracking_Unity3D
    {
        public static readonly string name = "Alsanor.Tracking.Unity3D";
        public static readonly string version = "2.14.0";
    }

    public static class Alsanor_iCloud_Utils
    {
        public static readonly string name = "Alsanor.iCloud.Utils";
        public static readonly string version = "0.0.2";
    }
}
