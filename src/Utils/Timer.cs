/*
 * Static stopwatch for logging. Start records the start time, and each Mark logs the time since
 * the previous mark and since Start.
 */
using System;
using Alsanor.Hex4;
using Alsanor.ThreadSafe;

namespace Alsanor.Utils
{
	public static class Timer {
		
		public static DateTime start { get; private set; }
		public static DateTime lastMark { get; private set; }
		public static int nMark { get; private set; }

		public static void Start ()
		{
			DateTime systemTime = Time.Now();
			start = systemTime;
			lastMark = systemTime;
			nMark = 0;

			Log.Info ("TIMER : START");
		}

		/// <summary>
		/// Before Start, both stored times are DateTime's default, so spans are measured from that.
		/// </summary>
		public static void Mark (string message = "")
		{
			DateTime systemTime = Time.Now ();

			TimeSpan span = systemTime - lastMark;
			TimeSpan startSpan = systemTime - start;

			lastMark = systemTime;
			nMark++;

			// A message becomes " [message]". An empty one is replaced by "MARK n", where n counts
			// marks since Start.
			if (message != string.Empty) {
				message = " [" + message + "]";
			} else {
				message = "MARK " + nMark;
			}

			var logTxt = string.Format ("TIMER : {0} = {1} ({2})", message, span, startSpan);
			Log.Info (logTxt);
		}
	}
}
