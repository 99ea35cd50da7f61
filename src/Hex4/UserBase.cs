/*
 * Stores a best score per level index in a list that grows on demand and builds a network payload
 * from it. SetScore pads the list through EnsureScoreEntry before comparing, and UpdateNetwork
 * merges the local export with incoming data.
 */
using System;
using System.Collections.Generic;
using Alsanor.Foundation.Json;
using UnityEngine;
using Alsanor.Foundation.Json.Mutable;

namespace Alsanor.Hex4
{
	public class UserBase
	{
		public const string LEVEL_SCORES = "levelScores";

		public UserBase()
		{
			levelScores = new List<int>();
		}

		/// <summary>
		/// Equals the number of stored entries, one past the highest level index that has an entry.
		/// </summary>
		public int maxLevelIndex
		{
			get{ return levelScores.Count; }
		}

		public bool isMaxLevelNew { get; set; }

        public List<int> levelScores { get; set; }

		#region Score

		/// <summary>
		/// Keeps only a strictly higher score: on an empty list, SetScore(3, 500) pads indices 0 to
		/// 3 with 0, stores 500 and returns true, and a later SetScore(3, 500) returns false.
		/// </summary>
		public bool SetScore(int levelNum, int score)
		{
			EnsureScoreEntry(levelNum);

			int currentScore = GetScore(levelNum);
			bool highscore = currentScore < score;

			if (highscore)
                levelScores[levelNum] = score;
			return highscore;
		}

        /// <summary>
        /// Sets isMaxLevelNew each time the list grows; nothing here resets it.
        /// </summary>
        protected void EnsureScoreEntry(int levelNum, int defaultValue = 0)
		{
            while (levelScores.Count < levelNum + 1)
			{
				isMaxLevelNew = true;
                levelScores.Add(defaultValue);
			}
		}

		public int GetScore(int levelNum)
		{
            return levelNum >= levelScores.Count ? 0 : levelScores[levelNum];
        }

		#endregion

		#region Network

		/// <summary>
		/// Returns the merged node, and levelScores itself is left unchanged.
		/// </summary>
		public virtual JSONNode UpdateNetwork(JSONNode data)
		{
			JSONNode localData = ExportToNetwork();
			data = MergeData(localData, data);
			return data;
		}

        JSONNode MergeData(JSONNode localData, JSONNode data)
		{
			var dataMergeHandler = new UserDataMergeHandler();
			return dataMergeHandler.MergeDictionaries(localData, data);
		}

		public virtual JSONNode ExportToNetwork()
		{
			JSONNode result = JSON.Factory.CreateObjectAsNode();
			result.Add(LEVEL_SCORES, levelScores);
			return result;
		}

        #endregion Network

        public int GetScoreForLevel(int levelIndex)
        {
            return levelIndex >= levelScores.Count ? 0 : levelScores[levelIndex];
        }

        /// <summary>
        /// A stored 0 counts as no score, while GetScoreForLevel simply returns it.
        /// </summary>
        public bool HasScoreForLevel(int levelIndex)
        {
            return levelIndex < levelScores.Count && levelScores[levelIndex] > 0;
        }
    }
}
