using System.Collections.Generic;
using Alsanor.Foundation.Json;

namespace Alsanor.Hex4
{
    /// <summary>
    /// The player's mini characters ("minis") and mini levels: which minis the world map has shown
    /// as unlocked and which the player has got, the scores of the runs played per mini (a mini
    /// set is three runs), the stars per mini level index and the mini being played.
    /// </summary>
    public class MiniLevelData
    {
        private const string CURRENT_MINI = "currentMiniID";
        private const string GOT_MINIS = "gotMiniIDs";
        private const string UNLOCKED_MINIS = "unlockedMiniIDs";
        private const string LEVEL_SCORES = "levelScores";
        private const string LEVEL_STARS = "levelStars";

        private readonly List<int> _gotMiniIDs = new List<int>();
        private readonly List<int> _unlockedMiniIDs = new List<int>();
        private readonly Dictionary<int, List<int>> _levelScores = new Dictionary<int, List<int>>();
        private readonly Dictionary<int, int> _levelStars = new Dictionary<int, int>();

        public int currentMiniID { get; set; }

        public MiniLevelData()
        {
        }

        /// <summary>
        /// Scores of the runs played with the mini, oldest first; the next run is Count + 1. The
        /// list is the stored one.
        /// </summary>
        public List<int> GetLevelScoresByID(int miniID)
        {
            List<int> scores;
            if (!_levelScores.TryGetValue(miniID, out scores))
            {
                scores = new List<int>();
                _levelScores[miniID] = scores;
            }
            return scores;
        }

        /// <summary>
        /// Records a finished run of the mini.
        /// </summary>
        public void AddLevelScore(int miniID, int score)
        {
            GetLevelScoresByID(miniID).Add(score);
        }

        /// <summary>
        /// Stars of the mini level with that level index, 0 when it was never won.
        /// </summary>
        public int GetLevelStarByLevel(int levelIndex)
        {
            int stars;
            return _levelStars.TryGetValue(levelIndex, out stars) ? stars : 0;
        }

        /// <summary>
        /// Keeps the best stars of the mini level.
        /// </summary>
        public void SetLevelStar(int levelIndex, int stars)
        {
            if (stars > GetLevelStarByLevel(levelIndex))
            {
                _levelStars[levelIndex] = stars;
            }
        }

        /// <summary>
        /// The minis got, in the order got.
        /// </summary>
        public List<int> GetAllMini()
        {
            return new List<int>(_gotMiniIDs);
        }

        /// <summary>
        /// The avatar's mini when the player has got it, otherwise 0.
        /// </summary>
        public int GetMiniIDByAvatar(ICharacterInfo avatar)
        {
            if (avatar == null || avatar.miniChar <= 0)
            {
                return 0;
            }
            return isMapMiniGot(avatar.miniChar) ? avatar.miniChar : 0;
        }

        public bool isMapMiniGot(int miniID)
        {
            return _gotMiniIDs.Contains(miniID);
        }

        public void AddMapGotMiniID(int miniID)
        {
            if (!_gotMiniIDs.Contains(miniID))
            {
                _gotMiniIDs.Add(miniID);
            }
        }

        public bool IsMapMiniUnlock(int miniID)
        {
            return _unlockedMiniIDs.Contains(miniID);
        }

        public void AddMapUnlockMiniID(int miniID)
        {
            if (!_unlockedMiniIDs.Contains(miniID))
            {
                _unlockedMiniIDs.Add(miniID);
            }
        }

        /// <summary>
        /// Reads the saved form written by Export.
        /// </summary>
        public void Update(JSONNode data)
        {
            _gotMiniIDs.Clear();
            _unlockedMiniIDs.Clear();
            _levelScores.Clear();
            _levelStars.Clear();
            currentMiniID = 0;
            if (data == null)
            {
                return;
            }
            currentMiniID = data.GetInt(CURRENT_MINI, 0);
            ReadInts(data.GetCollection(GOT_MINIS, null), _gotMiniIDs);
            ReadInts(data.GetCollection(UNLOCKED_MINIS, null), _unlockedMiniIDs);
            JSONObject scores = data.GetDictionary(LEVEL_SCORES, null);
            if (scores != null)
            {
                foreach (KeyValuePair<string, JSONNode> pair in scores)
                {
                    int miniID;
                    if (int.TryParse(pair.Key, out miniID) && pair.Value != null)
                    {
                        ReadInts(pair.Value.AsCollection(), GetLevelScoresByID(miniID));
                    }
                }
            }
            JSONObject stars = data.GetDictionary(LEVEL_STARS, null);
            if (stars != null)
            {
                foreach (KeyValuePair<string, JSONNode> pair in stars)
                {
                    int levelIndex;
                    if (int.TryParse(pair.Key, out levelIndex) && pair.Value != null)
                    {
                        _levelStars[levelIndex] = pair.Value.AsInt();
                    }
                }
            }
        }

        public IDictionary<string, object> Export()
        {
            Dictionary<string, List<int>> scores = new Dictionary<string, List<int>>();
            foreach (KeyValuePair<int, List<int>> pair in _levelScores)
            {
                if (pair.Value.Count > 0)
                {
                    scores[pair.Key.ToString()] = new List<int>(pair.Value);
                }
            }
            Dictionary<string, int> stars = new Dictionary<string, int>();
            foreach (KeyValuePair<int, int> pair in _levelStars)
            {
                stars[pair.Key.ToString()] = pair.Value;
            }
            Dictionary<string, object> result = new Dictionary<string, object>();
            result[CURRENT_MINI] = currentMiniID;
            result[GOT_MINIS] = new List<int>(_gotMiniIDs);
            result[UNLOCKED_MINIS] = new List<int>(_unlockedMiniIDs);
            result[LEVEL_SCORES] = scores;
            result[LEVEL_STARS] = stars;
            return result;
        }

        private static void ReadInts(JSONArray array, List<int> list)
        {
            if (array == null)
            {
                return;
            }
            foreach (JSONNode node in array)
            {
                list.Add(node.AsInt());
            }
        }
    }
}
