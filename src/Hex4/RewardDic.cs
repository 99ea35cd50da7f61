using System.Collections.Generic;
using Alsanor.Foundation.Json;

namespace Alsanor.Hex4
{
	/// <summary>
	/// The rewards of the "reward_config" config ("content" rows), keyed by id. Missions, local
	/// mails and the check-in name their rewards by these ids.
	/// </summary>
	public class RewardDic : IRewardDic
	{
		private readonly Dictionary<int, IReward> _itemDic = new Dictionary<int, IReward>();

		public Dictionary<int, IReward> itemDic
		{
			get { return _itemDic; }
		}

		/// <summary>
		/// Null for an unknown id.
		/// </summary>
		public IReward GetItemByID(int id)
		{
			IReward reward;
			_itemDic.TryGetValue(id, out reward);
			return reward;
		}

		public void Update(JSONNode data)
		{
			_itemDic.Clear();
			JSONArray content = data.GetCollection("content", null);
			if (content == null)
			{
				return;
			}
			foreach (JSONNode node in content)
			{
				IReward reward = new Reward();
				reward.Update(node);
				// A repeated id replaces the earlier row.
				_itemDic[reward.id] = reward;
			}
		}
	}
}
