using System;
using System.Collections.Generic;

namespace Alsanor.Hex4
{
    /// <summary>
    /// Tracking counters kept on the device between sessions (TrackingService saves it as JSON
    /// through PersistentData, so it keeps public members and a parameterless constructor).
    /// </summary>
    public class TrackingServiceData
    {
        /// <summary>
        /// Counters per level name.
        /// </summary>
        public class LevelData
        {
            public int roundsPlayed { get; set; }
            public int roundsWon { get; set; }
            /// <summary>Defeats and quits before the first win.</summary>
            public int defeatsUntilWin { get; set; }
            /// <summary>Quits with no move made before the first win.</summary>
            public int earlyQuitsUntilWin { get; set; }
        }

        public TrackingServiceData()
        {
            levelData = new Dictionary<string, LevelData>();
            lastLevelPlayedName = string.Empty;
            roundId = string.Empty;
        }

        public int age { get; set; }
        public string fbId { get; set; }

        public int roundsPlayed { get; set; }
        public int roundsWon { get; set; }
        public int roundsLost { get; set; }
        public int failStreak { get; set; }
        public int reducedFailStreak { get; set; }
        public int winStreak { get; set; }
        public string roundId { get; set; }

        public int lastLevelPlayed { get; set; }
        public string lastLevelPlayedName { get; set; }
        public Dictionary<string, LevelData> levelData { get; set; }

        public int lastFunnelStep { get; set; }
        public float totalAmountSpent { get; set; }
        public int gachaOpenNum { get; set; }

        public DateTime lastPlayDateTime { get; set; }
        public int onlineDays { get; set; }
        public int onlineMinutesOfDay { get; set; }
        public int energyOfDay { get; set; }
    }
}
