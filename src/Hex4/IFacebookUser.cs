/*
 * Describes one social network user: ids, name, playing and local-player flags, and max level. It
 * holds per-level scores with lookups by level number or index and request timers by type, and its
 * UpdateNetwork takes and returns a JSONNode.
 */
using System.Collections.Generic;
using Alsanor.Foundation.Json;

namespace Alsanor.Hex4
{
	public interface IFacebookUser
	{
		string facebookId { get; }
		string name { get; }
        bool isPlayingGame { get; }
		int maxLevelIndex{ get; }
		string imageId { get; }
		bool isLocalPlayer { get; }

		List<int> levelScores { get; }
		int GetScore(int levelNum);
		int GetScoreForLevel(int levelIndex);
		bool HasScoreForLevel(int levelIndex);
		int GetRequestTimer(string requestType);

		JSONNode UpdateNetwork(JSONNode data);
	}
}
