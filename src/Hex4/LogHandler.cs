/*
 * Declares a delegate type for callbacks that take one log message string.
 */
using UnityEngine;

namespace Alsanor.Hex4
{
    public delegate void LogHandler(string message);
}
