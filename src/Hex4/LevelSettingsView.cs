/*
 * Holds the editable settings of one level for an editor view. Double-underscore auto-properties
 * carry the values, and the ILevelSettingsView properties read and write them directly. Objective,
 * color-order and dirt-ratio rows are kept as LevelSettingsIcon lists: Refresh or Reset empties
 * them, the Add methods fill them in call order, and the Get methods read them back by position.
 * Boss and spawning-set names map to indexes into name arrays, and three events forward close and
 * recalculation requests.
 */
using System;
using Alsanor.Hex4;
using System.Collections.Generic;
using Alsanor.Utils;

namespace Alsanor.Hex4
{

	public class LevelSettingsView : WireableView, ILevelSettingsView
	{
		public event Action onClose;
		public event Action onCalculateMasteryValues;
		public event Action onCalculateObjectiveValues;

		public string __levelName { get; set; }
		public string __levelNum { get; set; }

		/// <summary>
		/// Filled from CompanionTypeId names by Refresh; selectedCompanion is an index into it.
		/// </summary>
		public string[] __companionSelectionList { get; set; }
		public int __companionSelectedIndex { get; set; }

		public string[] __bossSelectionList { get; set; }
		public int __bossSelectedIndex { get; set; }
		public string[] __availableSpawningSetNames { get; set; }
		public int __spawningSetIndex { get; set; }

		public int __moves { get; set; }
		public int __companionCharge { get; set; }
		public int __energyCosts { get; set; }
		public int __acsMIN { get; set; }
		public int __acsMAX { get; set; }
		public int __climberAmount { get; set; }
		public bool __bombs { get; set; }
		public bool __bullets { get; set; }
		public bool __rainbows { get; set; }
		public bool __merging { get; set; }
		/// <summary>
		/// Star thresholds, held as a three-element array once starThresholds has been set.
		/// </summary>
		public int[] __mastery { get; set; }
		public bool __combineObjectives { get; set; }
		public int __minScore { get; set; }

		public List<LevelSettingsIcon> __objectivesColors { get; set; }
		public List<LevelSettingsIcon> __objectivesItems { get; set; }
		public List<LevelSettingsIcon> __colorOrderItems { get; set; }
		public List<LevelSettingsIcon> __dirtSpawnRatioItems { get; set; }
		public List<LevelSettingsIcon> __objectivesSkills { get; set; }


		public string title {
			get { return __levelName; }
			set { __levelName = value; }
		}

		public int minScore {
			get { return __minScore; }
			set { __minScore = value; }
		}

		public string levelNum {
			get { return __levelNum; }
			set { __levelNum = value; }
		}

		public int selectedCompanion {
			get { return __companionSelectedIndex; }
			set { __companionSelectedIndex = value; }
		}

		public int companionCharge {
			get { return __companionCharge; }
			set { __companionCharge = value; }
		}

		public int moves {
			get { return __moves; }
			set { __moves = value; }
		}

		public int energy {
			get { return __energyCosts; }
			set { __energyCosts = value; }
		}

		public int acsMin {
			get { return __acsMIN; }
			set { __acsMIN = value; }
		}

		public int acsMax {
			get { return __acsMAX; }
			set { __acsMAX = value; }
		}

		public int amountClimbers {
			get { return __climberAmount; }
			set { __climberAmount = value; }
		}

		public bool combinedColors {
			get { return __combineObjectives; }
			set { __combineObjectives = value; }
		}

		public bool bombs {
			get { return __bombs; }
			set { __bombs = value; }
		}

		public bool bullets {
			get { return __bullets; }
			set { __bullets = value; }
		}

		public bool rainbows {
			get { return __rainbows; }
			set { __rainbows = value; }
		}

		public bool merging {
			get { return __merging; }
			set { __merging = value; }
		}

		public IList<int> starThresholds {
			// Returns a copy, so changing the returned list does not change the stored thresholds.
			get { return new List<int>(__mastery); }
			set {
				// A fresh three-slot array, so fewer inputs leave trailing zeros: [100, 200] is
				// stored as [100, 200, 0].
				__mastery = new int[3];
				for (int i = 0; i < value.Count; i++)
					__mastery[i] = value[i];
			}
		}


		public List<string> availableSpawningSetNames {
			set {
				__availableSpawningSetNames = value.ToArray ();
			}
		}


		public string selectedSpawningSetName {
			// An index of 0 or lower reads as "0" instead of a name, so the entry at position 0 is
			// never returned.
			get { return __spawningSetIndex <= 0 ? "0" : __availableSpawningSetNames [__spawningSetIndex]; }
			set {
				int newIndex =Array.IndexOf(__availableSpawningSetNames, value); 
				// A name that is not in the list resets the index to 0, which the getter reports
				// as "0".
				__spawningSetIndex = newIndex >= 0 ? newIndex : 0;
			}
		}


		public List<string> availableBossNames
		{
			set { __bossSelectionList = value.ToArray(); }
		}

		public string selectedBossName
		{
			// Same rule as the spawning set: index 0 reads as "0", and an unknown name given to
			// the setter also becomes 0.
			get { return __bossSelectedIndex <= 0 ? "0" : __bossSelectionList [__bossSelectedIndex]; }
			set {
				int newIndex = Array.IndexOf (__bossSelectionList, value);
				__bossSelectedIndex = newIndex >= 0 ? newIndex : 0;	
			}
		}

		public override void Refresh ()
		{
			// Each call discards the rows added so far, so the Add methods must run after Refresh
			// for their rows to be kept.
			__objectivesItems = new List<LevelSettingsIcon> ();
			__objectivesColors = new List<LevelSettingsIcon> ();
			__colorOrderItems = new List<LevelSettingsIcon> ();
			__dirtSpawnRatioItems = new List<LevelSettingsIcon> ();
			__objectivesSkills = new List<LevelSettingsIcon> ();

			// Unlike Reset, Refresh also rebuilds the companion name list.
			InitCompanionSelection ();
		}

		public void Reset()
		{
			__objectivesItems = new List<LevelSettingsIcon>();
			__objectivesColors = new List<LevelSettingsIcon>();
			__colorOrderItems = new List<LevelSettingsIcon>();
			__dirtSpawnRatioItems = new List<LevelSettingsIcon>();
			__objectivesSkills = new List<LevelSettingsIcon>();
		}

		public void Close()
		{
			onClose();
		}

		public void AddColorOrder(int index, string spriteId, int ratio, ColorId colorID){
			// index and spriteId are not used. The row is stored in call order with the color name
			// and ratio, so GetColorOrder(i) returns the ratio of the i-th call.
			__colorOrderItems.Add (new LevelSettingsIcon(colorID.ToString(), ratio));
		}


		public void AddDirtSpawnRatio(int index, string spriteId, int ratio, string typeID)
		{
			// As with color order, only typeID and ratio are kept.
			__dirtSpawnRatioItems.Add (new LevelSettingsIcon(typeID.ToString(), ratio));
		}

		public void AddColorObjective(int index, string spriteId, int count, ColorId colorID)
		{
			__objectivesColors.Add (new LevelSettingsIcon(colorID.ToString(), count));
		}

		public void AddItemObjective(int index, string spriteId, int count, ItemTypeId typeID)
		{
			__objectivesItems.Add (new LevelSettingsIcon (typeID.ToString (), count));
		}

		public void AddSkillObjective(int index, string skillType, int count)
		{
			__objectivesSkills.Add(new LevelSettingsIcon(skillType, count));
		}
		public int GetColorOrder (int index)
		{
			// _amount is the number passed to the matching Add call; an index past the added rows
			// throws ArgumentOutOfRangeException.
			return __colorOrderItems[index]._amount;
		}
		public int GetDirtSpawnRatio (int index)
		{
			return __dirtSpawnRatioItems[index]._amount;
		}
		public int GetColorObjective(int index)
		{
			return __objectivesColors[index]._amount;
		}
		public int GetItemObjective(int index)
		{
			return __objectivesItems[index]._amount;
		}

		public int GetSkillObjective(int indx)
		{
			return __objectivesSkills [indx]._amount;
		}

		private void InitCompanionSelection()
		{
			var companionStringList = EnumUtils.EnumToStringList<CompanionTypeId>();
			this.__companionSelectionList = companionStringList.ToArray ();
		}


		public void OnCalculateMasteryValues(){
			// Raised only when there are subscribers; the view just forwards the request.
			if (onCalculateMasteryValues != null)
				onCalculateMasteryValues ();
		}

		public void OnCalculateObjectiveValues(){
			if (onCalculateObjectiveValues != null)
				onCalculateObjectiveValues ();
		}
	}

}
