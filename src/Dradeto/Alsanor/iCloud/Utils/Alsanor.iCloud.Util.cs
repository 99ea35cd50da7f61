/*
 * Provides a static Exclude entry point whose body is empty, so calling it has no effect.
 */
namespace Dradeto.Alsanor.iCloud.Utils
{
    public static class IcloudBackup
    {
        public static void Exclude(string fullPath)
        {
        }
    }
}
