/*
 * Level description filled through IUpdateable. It holds board size, move and energy limits,
 * companion, boss and spawning-set names, spawn percentages and order, star thresholds and win
 * conditions. Per-layer grid cells are read and written by string layer id, string type id and x,
 * y coordinates. GetMatrix returns a whole LevelMatrix for one layer and type. Clone returns
 * another ILevel, and Serialize returns a string-keyed dictionary form.
 */
using System.Collections.Generic;
using Alsanor.Foundation.Json;

namespace Alsanor.Hex4
{
	public interface ILevel : IUpdateable
	{
		string id { get; set; }

		string name { get; set; }

		int levelNum { get; set; }

		int width { get; set; }

		int height { get; set; }

		int maxMoves { get; set; }

		int energy { get; set; }

		string bossName { get; set; }
		string spawningSetName { get; set; }
		CompanionTypeId companionType { get; set; }
		int companionRequiredCharge { get; set; }

		bool superMergingEnabled { get; set; }

		IList<ItemTypeId> preventItems { get; set; }
		IDictionary<ItemTypeId, int> ensureItems { get; set; }

		IList<int> starThresholds { get; set; }
		IDictionary<ItemTypeId, int> typeWinningConditions { get; set; }
		Dictionary<CompanionTypeId, int> skillWinningConditions { get; set;}
		IList<ColorWinningCondition> colorWinningConditions { get; set; }
		IDictionary<ColorId, int> colorSpawnPercentages { get; set; }
		IDictionary<string, int> itemSpawnPercentages { get; set; }
		List<ColorId> colorSpawningOrder { get; set; }
		int minScoreWinningCondition { get; set; }
		int acsMin { get; set; }
		int acsMax { get; set; }

		/// <summary>
		/// Get-only, unlike the settable members above.
		/// </summary>
		bool hasBoss { get; }

		/// <summary>
		/// Cell values are strings here. The setter takes the value as its last argument.
		/// </summary>
		string GetFromLayer(string layerId, string typeId, int x, int y);
		void SetToLayer(string layerId, string typeId, int x, int y, string value);

		bool IsObjectiveType(ItemTypeId typeId);

		LevelMatrix GetMatrix(string layerId, string typeId);

		ILevel Clone();

		IDictionary<string, object> Serialize();

		int GetStarsForScore(int score);

	}
}
