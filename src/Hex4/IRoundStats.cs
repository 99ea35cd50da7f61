/*
 * Collects counters over one round: moves and score, companion use and charge, extras bought,
 * objective items, special items created and merged, and cascades. It also holds per-move history
 * lists, a result, items bought by string key, boosts used by type, stars and precharge values,
 * and Reset.
 */
using System.Collections.Generic;

namespace Alsanor.Hex4
{
	public interface IRoundStats
	{
		int moves { get; set; }
		int score { get; set; }

		int companionUsed { get; set; }

		int movesCompanionCharged { get; set; }

		/// <summary>
		/// This history list sits beside the single movesCompanionCharged count, and
		/// cascadesHistory sits beside the cascade count and maximum in the same way.
		/// </summary>
		List<int> movesCompanionChargedHistory { get; set; }

		int companionRequiredCharge { get; set; }

		int companionTotalCharge { get; set; }

		int extraMovesBought { get; set; }

		int extraBoostBought { get; set; }

		int objectiveItemsRequired { get; set; }

		int objectiveItemsCollected { get; set; }

		int singleMovesCreated { get; set; }

		int doubleMovesCreated { get; set; }

		int bulletsCreated { get; set; }

		int bombsCreated { get; set; }

		int rainbowsCreated { get; set; }

		int supersMerged { get; set; }

		int amountCascades { get; set; }

		int amountCascadesMax { get; set; }

		List<int> cascadesHistory { get; set; }

		List<int> possibleMovesHistory { get; set; }

		RoundStats.Result result { get; set; }

		IDictionary<string, int> itemsBought { get; set; }

		IDictionary<BoostType, int> boostsUsed { get; set; }

		IDictionary<BoostType, int> purchasedBoostsUsed { get; set; }

		int stars{ get; set;}

		int companionPrecharge { get; set; }

		int companionPrechargeHelpersAmount { get; set; }

		void Reset ();
	}
}
