using System.Collections.Generic;
using Alsanor.Foundation.Json;

namespace Alsanor.Hex4
{
	/// <summary>
	/// One avatar animation of the "animation" config: "id", "conditon" (item or mini ids that
	/// must be worn, separated by '|'), "name" (e.g. "idle"), "avatar", "type", "space",
	/// "reward_id" and "layers" (each with "animationName", "layer", "item_id", "fpaps"). The
	/// layers are keyed by item id; the body's layer has item id BODY_ITEM_ID.
	/// </summary>
	public class AvatarAnimation : IAvatarAnimation
	{
		public const int BODY_ITEM_ID = 0;

		private readonly Dictionary<int, IAnimationLayer> _animationLayers = new Dictionary<int, IAnimationLayer>();

		public int id { get; set; }
		public string conditon { get; set; }
		public string name { get; set; }
		public int avatar { get; set; }
		public int type { get; set; }
		public int space { get; set; }
		public int reward_id { get; set; }

		public Dictionary<int, IAnimationLayer> animationLayers
		{
			get { return _animationLayers; }
		}

		/// <summary>
		/// The layers to draw for an avatar wearing itemIDs with mini miniID: the body, the worn
		/// items and the mini, keyed by item id like animationLayers.
		/// </summary>
		public Dictionary<int, IAnimationLayer> GetFrameAnimation(List<int> itemIDs, int miniID)
		{
			Dictionary<int, IAnimationLayer> result = new Dictionary<int, IAnimationLayer>();
			foreach (KeyValuePair<int, IAnimationLayer> pair in _animationLayers)
			{
				int itemId = pair.Key;
				if (itemId == BODY_ITEM_ID || (itemIDs != null && itemIDs.Contains(itemId)) || (miniID > 0 && itemId == miniID))
				{
					result[itemId] = pair.Value;
				}
			}
			return result;
		}

		/// <summary>
		/// The flash (GAF) clip is the body's layer.
		/// </summary>
		public IAnimationLayer GetFlashAnimation()
		{
			return GetAnimationLayerByItemID(BODY_ITEM_ID);
		}

		/// <summary>
		/// Null when no layer shows that item.
		/// </summary>
		public IAnimationLayer GetAnimationLayerByItemID(int id)
		{
			IAnimationLayer layer;
			_animationLayers.TryGetValue(id, out layer);
			return layer;
		}

		/// <summary>
		/// The ids in conditon; none means the animation has no condition.
		/// </summary>
		public List<int> GetConditionIDs()
		{
			List<int> ids = new List<int>();
			if (string.IsNullOrEmpty(conditon))
			{
				return ids;
			}
			foreach (string part in conditon.Split('|'))
			{
				int conditionId;
				if (int.TryParse(part.Trim(), out conditionId) && conditionId != 0)
				{
					ids.Add(conditionId);
				}
			}
			return ids;
		}

		public void Update(JSONNode data)
		{
			id = data.GetInt("id", 0);
			conditon = data.GetString("conditon", string.Empty);
			name = data.GetString("name", string.Empty);
			avatar = data.GetInt("avatar", 0);
			type = data.GetInt("type", 0);
			space = data.GetInt("space", 0);
			reward_id = data.GetInt("reward_id", 0);

			_animationLayers.Clear();
			JSONArray layers = data.GetCollection("layers", null);
			if (layers == null)
			{
				return;
			}
			foreach (JSONNode node in layers)
			{
				AnimationLayer layer = new AnimationLayer();
				layer.animationName = node.GetString("animationName", string.Empty);
				layer.layer = node.GetInt("layer", 0);
				layer.item_id = node.GetInt("item_id", BODY_ITEM_ID);
				layer.fpaps = node.GetInt("fpaps", 0);
				// One layer per item; a repeated item id replaces the earlier layer.
				_animationLayers[layer.item_id] = layer;
			}
		}
	}
}
