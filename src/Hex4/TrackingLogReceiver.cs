/*
 * Forwards an SDK log callback to the game's Log by severity: Info, Warning and Error go to the
 * matching Log method, while Debug and any other severity are dropped.
 */
using Alsanor.Foundation.Tools;
using Dradeto.Alsanor.SDK.Logging;

namespace Alsanor.Hex4
{
    public class TrackingLogReceiver
    {
        public static void Log(string message, SeverityId severity)
        {
            switch (severity)
            {
                case SeverityId.Debug:
                    break;
                case SeverityId.Info:
                    Alsanor.Hex4.Log.Info(message);
                    break;
                case SeverityId.Warning:
#pragma warning disable 618
                    Alsanor.Hex4.Log.Warning(message);
#pragma warning restore 618
                    break;
                case SeverityId.Error:
#pragma warning disable 618
                    Alsanor.Hex4.Log.Error(message);
#pragma warning restore 618
                    break;
            }
        }
    }
}
