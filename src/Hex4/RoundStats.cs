using System.Collections.Generic;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Statistics of the round being played, for tracking: moves, score, what was created, bought
	/// and used. Reset starts them over with fresh lists and dictionaries, so a tracking call that
	/// still holds the old ones keeps its values.
	/// </summary>
	public class RoundStats : IRoundStats
	{
		/// <summary>
		/// How a round ended. None while it has not.
		/// </summary>
		public enum Result
		{
			None,
			Won,
			Lost,
			Quit
		}

		public RoundStats()
		{
			Reset();
		}

		public int moves { get; set; }
		public int score { get; set; }
		public int companionUsed { get; set; }
		public int movesCompanionCharged { get; set; }
		public List<int> movesCompanionChargedHistory { get; set; }
		public int companionRequiredCharge { get; set; }
		public int companionTotalCharge { get; set; }
		public int extraMovesBought { get; set; }
		public int extraBoostBought { get; set; }
		public int objectiveItemsRequired { get; set; }
		public int objectiveItemsCollected { get; set; }
		public int singleMovesCreated { get; set; }
		public int doubleMovesCreated { get; set; }
		public int bulletsCreated { get; set; }
		public int bombsCreated { get; set; }
		public int rainbowsCreated { get; set; }
		public int supersMerged { get; set; }
		public int amountCascades { get; set; }
		public int amountCascadesMax { get; set; }
		public List<int> cascadesHistory { get; set; }
		public List<int> possibleMovesHistory { get; set; }
		public Result result { get; set; }
		public IDictionary<string, int> itemsBought { get; set; }
		public IDictionary<BoostType, int> boostsUsed { get; set; }
		public IDictionary<BoostType, int> purchasedBoostsUsed { get; set; }
		public int stars { get; set; }
		public int companionPrecharge { get; set; }
		public int companionPrechargeHelpersAmount { get; set; }

		public void Reset()
		{
			moves = 0;
			score = 0;
			companionUsed = 0;
			movesCompanionCharged = 0;
			movesCompanionChargedHistory = new List<int>();
			companionRequiredCharge = 0;
			companionTotalCharge = 0;
			extraMovesBought = 0;
			extraBoostBought = 0;
			objectiveItemsRequired = 0;
			objectiveItemsCollected = 0;
			singleMovesCreated = 0;
			doubleMovesCreated = 0;
			bulletsCreated = 0;
			bombsCreated = 0;
			rainbowsCreated = 0;
			supersMerged = 0;
			amountCascades = 0;
			amountCascadesMax = 0;
			cascadesHistory = new List<int>();
			possibleMovesHistory = new List<int>();
			result = Result.None;
			itemsBought = new Dictionary<string, int>();
			boostsUsed = new Dictionary<BoostType, int>();
			purchasedBoostsUsed = new Dictionary<BoostType, int>();
			stars = 0;
			companionPrecharge = 0;
			companionPrechargeHelpersAmount = 0;
		}
	}
}
