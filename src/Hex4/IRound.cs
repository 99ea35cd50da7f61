/*
 * Holds the live state of a round: move counts and limits, objective hitpoints, progress, combo
 * and cascade values, game mode, paused phase, hint and illegal-move tracking, and color spawn
 * percentages and order. It also keeps special lengths and extra winning conditions per item type,
 * random color and item picks, and a set of excluded colors.
 */
using System.Collections.Generic;

namespace Alsanor.Hex4
{
	public interface IRound
	{
		bool createPossibleMove { get; set; }

		int maxMoves { get; set; }

		int moves { get; set; }

		int initialObjectiveHitpoints { get; set; }

		int objectiveHitpoints { get; set; }

		float progress { get; set; }

		int comboMinLength { get; set; }

		/// <summary>
		/// specialMinLength is read-only, unlike the settable comboMinLength above it.
		/// </summary>
		int specialMinLength { get; }

		int cascades { get; set; }

		GameMode gameMode { get; set; }

		PhaseType pausedPhase { get; set; }

		bool showHint { get; set; }

		int illegalMoves { get; set; }

		IDictionary<ColorId, int> colorSpawnPercentages { get; set; }

		IList<ColorId> colorOrder { get; set; }

		LastActionType lastActionType { get; set; }
			
		void AddSpecialLength (ItemTypeId typeId, int length);

		int GetSpecialLength (ItemTypeId typeId);

		void AddToWinningCondition (ItemTypeId itemId, int amount);

		int GetExtraWinningCondition (ItemTypeId itemId);

		/// <summary>
		/// ignorePercentages defaults to false, so a bare call passes false.
		/// </summary>
		ColorId GetRandomColor (bool ignorePercentages = false);

		/// <summary>
		/// Takes a map from string keys to int values and returns one string.
		/// </summary>
		string GetRandomItem (IDictionary<string, int> spawnPercentages);

		void AddExcludesColor (ColorId id);

		void RemoveExcludeColor (ColorId id);

		void ClearExcludedColors ();
	}
}
