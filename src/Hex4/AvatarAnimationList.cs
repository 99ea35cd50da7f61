using System.Collections.Generic;
using Alsanor.Foundation.Json;

namespace Alsanor.Hex4
{
	/// <summary>
	/// The avatar animations of the "animation" config ("content" rows), keyed by id.
	/// </summary>
	public class AvatarAnimationList : IAvatarAnimationList
	{
		private readonly Dictionary<int, AvatarAnimation> _animations = new Dictionary<int, AvatarAnimation>();

		public void Update(JSONNode data)
		{
			_animations.Clear();
			JSONArray content = data.GetCollection("content", null);
			if (content == null)
			{
				return;
			}
			foreach (JSONNode node in content)
			{
				AvatarAnimation animation = new AvatarAnimation();
				animation.Update(node);
				// A repeated id replaces the earlier row.
				_animations[animation.id] = animation;
			}
		}

		/// <summary>
		/// Null for an unknown id.
		/// </summary>
		public IAvatarAnimation GetAnimationByID(int id)
		{
			AvatarAnimation animation;
			_animations.TryGetValue(id, out animation);
			return animation;
		}

		/// <summary>
		/// The animation named type ("idle", or the type's number) for avatarID, or else for its
		/// avatar type (3000 for 3002). Of those, the one whose condition the worn items and mini
		/// meet with the most ids wins (lowest id on a tie); when none meets its condition, the
		/// lowest id. Null when the avatar has no such animation.
		/// </summary>
		public IAvatarAnimation GetAnimationOfType(int avatarID, List<int> itemIDs, int miniID, string type)
		{
			List<AvatarAnimation> candidates = FindByAvatar(avatarID, type);
			if (candidates.Count == 0)
			{
				int avatarType = avatarID / CharacterConstants.CHARACTER_NUM_LIMIT * CharacterConstants.CHARACTER_NUM_LIMIT;
				candidates = FindByAvatar(avatarType, type);
			}
			if (candidates.Count == 0)
			{
				return null;
			}

			AvatarAnimation best = null;
			int bestCount = -1;
			foreach (AvatarAnimation animation in candidates)
			{
				List<int> condition = animation.GetConditionIDs();
				if (IsMet(condition, itemIDs, miniID) && condition.Count > bestCount)
				{
					best = animation;
					bestCount = condition.Count;
				}
			}
			return best ?? candidates[0];
		}

		/// <summary>
		/// Lowest id first.
		/// </summary>
		private List<AvatarAnimation> FindByAvatar(int avatar, string type)
		{
			List<AvatarAnimation> result = new List<AvatarAnimation>();
			foreach (AvatarAnimation animation in _animations.Values)
			{
				if (animation.avatar == avatar && (animation.name == type || animation.type.ToString() == type))
				{
					result.Add(animation);
				}
			}
			result.Sort((a, b) => a.id.CompareTo(b.id));
			return result;
		}

		private static bool IsMet(List<int> condition, List<int> itemIDs, int miniID)
		{
			foreach (int conditionId in condition)
			{
				bool worn = (itemIDs != null && itemIDs.Contains(conditionId)) || (miniID > 0 && conditionId == miniID);
				if (!worn)
				{
					return false;
				}
			}
			return true;
		}
	}
}
