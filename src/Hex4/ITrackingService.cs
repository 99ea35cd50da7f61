/*
 * Analytics contract: Track takes a typed TrackingCall, TrackEvent takes a free-form event name
 * with optional parameters, and TrackFacebookRequestsResponse takes three strings for a request
 * reply.
 */
using Alsanor.Utils;
using System.Collections.Generic;
using Pitaya.Services;

namespace Alsanor.Hex4
{
    public interface ITrackingService
    {
        /// <summary>
        /// Write-only, so an implementation receives the signal by assignment and cannot hand it
        /// back out.
        /// </summary>
        GatherAppTrackingDataSignal gatherAppTrackingData
        {
            set;
        }

        bool playerIsBuyer
        {
            get;
        }

        PersistentData<TrackingServiceData> persistentData
        {
            get;
        }

        void Track(Alsanor.Hex4.TrackingCall call);

        /// <summary>
        /// If dict is omitted, the call passes null.
        /// </summary>
        void TrackEvent(string eventType, Dictionary<string, object> dict = null);

        void TrackFacebookRequestsResponse(string type, string senderFbId, string requestId);
    }
}
