using System;

namespace Alsanor.Hex4
{
    public static class DateTimeUtil
    {
        private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Local time of a Unix time in seconds.
        /// </summary>
        public static DateTime DateTimeFromUnixTimestampSeconds(long seconds)
        {
            return UnixEpoch.AddSeconds(seconds).ToLocalTime();
        }

        /// <summary>
        /// The date part, as year/month/day.
        /// </summary>
        public static string GetDateString(DateTime time)
        {
            return time.ToString("yyyy/MM/dd");
        }

        /// <summary>
        /// True when now falls on a later calendar day than last.
        /// </summary>
        public static bool IsNextDay(DateTime last, DateTime now)
        {
            return now.Date > last.Date;
        }
    }
}
