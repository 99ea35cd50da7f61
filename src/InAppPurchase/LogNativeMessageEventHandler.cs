/*
 * A callback receiving a Unity LogType level and a message string.
 */
using UnityEngine;

namespace Alsanor.InAppPurchase
{
    public delegate void LogNativeMessageEventHandler(LogType level, string message);
}
