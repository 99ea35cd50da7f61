/*
 * Tracking stub that records nothing. It reports that the player is not a buyer and returns null
 * for persistent data.
 */
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Utils;

namespace Alsanor.Hex4
{
    public class HeadlessTrackingService : ITrackingService
    {
        public bool playerIsBuyer
        {
            get
            {
                return false;
            }
        }

        public PersistentData<TrackingServiceData> persistentData
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// The public setter with a private getter lets injection assign the signal, while outside
        /// code cannot read it back.
        /// </summary>
        public GatherAppTrackingDataSignal gatherAppTrackingData
        {
            private get;
            set;
        }

        /// <summary>
        /// Every Track method returns at once, so no call is recorded.
        /// </summary>
        public void Track(TrackingCall call)
        {
            return;
        }

        public void TrackEvent(string eventType, Dictionary<string, object> dict = null)
        {
            return;
        }

        public void TrackFacebookRequestsResponse(string type, string senderFbId, string requestId)
        {
            return;
        }
    }
}
