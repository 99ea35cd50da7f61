using System;
using System.Collections.Generic;


namespace Alsanor.Hex4
{
    /// <summary>
    /// Facebook service stub. It always reports the LoggedIn state, yet returns empty strings for
    /// every id and name and zero for both friend counts. Every list and sub-service property
    /// returns null, and Login, Logout, AppInvite and SavePersistentData do nothing.
    /// </summary>
    public class HeadlessFacebookService : IFacebookService
    {
        /// <summary>
        /// Neither event is raised anywhere in this class, so handlers attached to them never run.
        /// </summary>
        public event Action onLogin;
        public event Action onLogout;
        public void Login()
        {
        }

        public void Logout()
        {
        }

        public void AppInvite(string inviteCode = "")
        {
        }
        
        /// <summary>
        /// Returns null rather than an empty list, so callers that loop over the result must check
        /// for null first.
        /// </summary>
        public List<FacebookUser> GetUsersWithScoresForLevel(int levelIndex)
        {
            return null;
        }

        public void SavePersistentData()
        {
        }

        /// <summary>
        /// Code that checks for LoggedIn will treat the user as logged in even though userId is
        /// empty.
        /// </summary>
        public FacebookState state
        {
            get
            {
                return FacebookState.LoggedIn;
            }
        }

        public string userId
        {
            get
            {
                return string.Empty;
            }
        }

        public string facebookId
        {
            get
            {
                return string.Empty;
            }
        }

        public string userName
        {
            get
            {
                return string.Empty;
            }
        }

        public int friendsAmount
        {
            get
            {
                return 0;
            }
        }

        public int friendsPlayingAmount
        {
            get
            {
                return 0;
            }
        }

        public List<FacebookUser> usersPlayingGame
        {
            get
            {
                return null;
            }
        }

        public List<FacebookUser> friendsNotPlaying
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// All six sub-service getters from here down return null. Any call made through them would
        /// throw a NullReferenceException.
        /// </summary>
        public FacebookBasicDataSubService basicDataService
        {
            get
            {
                return null;
            }
        }

        public FacebookFriendScoresSubService friendScoresService
        {
            get
            {
                return null;
            }
        }

        public FacebookImageService imageService
        {
            get
            {
                return null;
            }
        }

        public FacebookRequestSubService requestService
        {
            get
            {
                return null;
            }
        }

        public FacebookMFSSubService mfsService
        {
            get
            {
                return null;
            }
        }

        public FacebookCompanionPrechargeSubService companionPrechargeService
        {
            get
            {
                return null;
            }
        }
    }
}
