using System;

namespace Alsanor.ThreadSafe
{
	/// <summary>
	/// Time for the game and for the services: the engine's frame times (time, deltaTime,
	/// fixedDeltaTime, realtimeSinceStartup read UnityEngine.Time) and the wall clock (EpochTime,
	/// UtcNow, Now read the system clock, so any thread may call them).
	/// </summary>
	public static class Time
	{
		private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		public static float time
		{
			get { return UnityEngine.Time.time; }
		}

		public static float deltaTime
		{
			get { return UnityEngine.Time.deltaTime; }
		}

		public static float fixedDeltaTime
		{
			get { return UnityEngine.Time.fixedDeltaTime; }
		}

		public static float realtimeSinceStartup
		{
			get { return UnityEngine.Time.realtimeSinceStartup; }
		}

		/// <summary>
		/// Whole seconds since 1970-01-01 UTC.
		/// </summary>
		public static int EpochTime()
		{
			return (int)(DateTime.UtcNow - Epoch).TotalSeconds;
		}

		public static DateTime UtcNow()
		{
			return DateTime.UtcNow;
		}

		public static DateTime Now()
		{
			return DateTime.Now;
		}
	}
}
