/*
 * Keeps a social-network friend's identity, display flags and per-request-type timestamps on top
 * of the shared user base. It also forwards the score queries of IFacebookUser to the base class.
 * Timestamps are epoch-time integers keyed by request type.
 */
using System.Collections.Generic;

namespace Alsanor.Hex4
{
    public class FacebookUser : UserBase, IFacebookUser
    {

        public FacebookUser()
        {
            requestTimers = new Dictionary<string, int>();
        }

        /// <summary>
        /// Both constructors create the timer dictionary, since SetRequestTimer and GetRequestTimer
        /// use it without a null check.
        /// </summary>
        public FacebookUser( string facebookId )
        {
            this.facebookId = facebookId;
            requestTimers = new Dictionary<string, int>();
        }

        #region IFacbookUser
        public string facebookId { get; set; }
        public string name { get; set; }
        public bool isPlayingGame { get; set; }
        public bool isLocalPlayer { get; set; }

        public Dictionary<string, int> requestTimers { get; set; }

        public string imageId
        {
            // Prefixes the id with "fb", so id "123" gives "fb123".
            get { return "fb" + facebookId; }
        }

        public void SetRequestTimer(string requestType)
        {
            // Overwrites any earlier time for the same type, so only the latest request time is
            // kept.
            requestTimers[requestType] = Alsanor.ThreadSafe.Time.EpochTime();
        }
        public int GetRequestTimer(string requestType)
        {
            int result;
            // When no time is recorded, TryGetValue leaves result at 0, so 0 means never set.
            requestTimers.TryGetValue(requestType, out result);
            return result;
        }
        #endregion

        #region IUser
        /// <summary>
        /// These explicit members are reachable only through an IFacebookUser reference and return
        /// the base class values unchanged.
        /// </summary>
        int IFacebookUser.GetScore(int levelNum) { return GetScore(levelNum); }
        int IFacebookUser.GetScoreForLevel(int levelIndex) { return GetScoreForLevel(levelIndex); }
        bool IFacebookUser.HasScoreForLevel(int levelIndex) { return HasScoreForLevel(levelIndex); }
        int IFacebookUser.maxLevelIndex { get { return maxLevelIndex; } }
        List<int> IFacebookUser.levelScores { get { return levelScores; } }
        #endregion
    }
}
