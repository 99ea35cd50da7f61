/*
 * Editor settings panel for one level. Single values such as moves, energy, companion charge,
 * score limits and spawn flags are read and written as properties. Lists of color order, dirt
 * spawn ratios and color, item and skill objectives are filled one row at a time with Add methods.
 * They are read back by the same row index with Get methods. The boss and spawning-set name lists
 * are write-only, and each has a readable and writable selection.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Hex4
{

	public interface ILevelSettingsView : IWireableView, Strange.Mediators.IMediatableView
	{
		event Action onClose;

		/// <summary>
		/// These are requests raised by the view so that values are computed elsewhere.
		/// </summary>
		event Action onCalculateMasteryValues;
		event Action onCalculateObjectiveValues;

		string title { get; set; }
		string levelNum { get; set; }
		int selectedCompanion { get; set; }
		int companionCharge { get; set; }
		int moves { get; set; }
		int energy { get; set; }
		int acsMin { get; set; }
		int acsMax { get; set; }

		bool combinedColors { get; set; }
		bool bombs { get; set; }
		bool bullets { get; set; }
		bool rainbows { get; set; }
		bool merging { get; set; }
		int amountClimbers { get; set; }
		int minScore { get; set; }

		IList<int> starThresholds { get; set; }

		/// <summary>
		/// The index passed here is the one later given to GetColorOrder, which returns the edited
		/// int for that row.
		/// </summary>
		void AddColorOrder(int index, string spriteId, int ratio, ColorId colorID);

		void AddDirtSpawnRatio(int index, string spriteId, int ratio, string typeID);

		void AddColorObjective(int index, string spriteId, int count, ColorId colorID);

		void AddItemObjective(int index, string spriteId, int count, ItemTypeId typeID);

		void AddSkillObjective(int index, string skillType, int count);

		int GetColorOrder(int index);

		int GetDirtSpawnRatio(int index);

		int GetColorObjective(int index);

		int GetItemObjective(int index);

		int GetSkillObjective(int indx);

		void Reset();

		List<string> availableBossNames {set;}

		string selectedBossName {get; set;}

		List<string> availableSpawningSetNames {set;}
		string selectedSpawningSetName {get; set;}
	}
}
