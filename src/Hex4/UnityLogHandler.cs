/*
 * Messages are dropped unless logEnable is set. Otherwise, the text of the first bracketed tag
 * chooses which Unity log call is used.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Alsanor.Hex4
{
    /// <summary>
    /// Forwards log messages to Unity's log output and raises the log priority
    /// level if the message carries certain tags (like "[WARNING]" and "[ERROR]").
    /// </summary>
    static public class UnityLogHandler
    {
        /// <summary>
        /// Off by default, so nothing reaches Unity's console until a caller sets it.
        /// </summary>
        static public bool logEnable = false;

        static Dictionary<string, int> _priorityMap;

        static UnityLogHandler()
        {
            // Maps a tag's text to a priority: 0 selects LogWarning and 1 selects LogError. The
            // lookup is case-sensitive, so "[warning]" stays a plain log.
            _priorityMap = new Dictionary<string, int>
            {{"WARNING", 0}, {"ERROR", 1}};
        }

        static public void Log(string message)
        {
            if (logEnable == false)
                return;
            
            // Captures from the first '[' to the last ']' that can be reached without crossing a
            // ')'. "[ERROR] disk full" yields "ERROR". With no match, Groups[1].Value is empty,
            // and that key is not in the map.
            string level = Regex.Match(message, @"\[([^)]*)\]").Groups[1].Value;

            int priority;

            if (_priorityMap.TryGetValue(level, out priority))
                switch (priority)
                {
                    case 0:
                        UnityEngine.Debug.LogWarning(message);
                        break;
                    case 1:
                        UnityEngine.Debug.LogError(message);
                        break;
                    default:
                        UnityEngine.Debug.Log(message);
                        break;
                }
            else
                UnityEngine.Debug.Log(message);

        }
    }
}
