using strange.extensions.signal.impl;

namespace Alsanor.Hex4
{
    // Gather Tracking data in game app
    public class AppTrackingData
    {
        public int configVersion { get; set; }

        /// <summary>Get or set the lives.</summary>
        /// <value>The lives.</value>
        public int lives { get; set; }

        public int currency { get; set; }

        public int softCurrency { get; set; }

        public int maxLevel { get; set; }

        public string maxLevelName { get; set; }

        public string reason { get; set; }

        public int gacha_ticket { get; set; }

        public AppTrackingData() { }
    }
}
