/*
 * Holds the settings and counters of one round: moves, cascades, objective hitpoints, minimum
 * match lengths, extra win amounts and weighted color spawning. Spawn weights set through
 * colorSpawnPercentages are filtered against a list of excluded colors, and every change to that
 * list rebuilds the filtered copy that the getter returns. GetRandomColor and GetRandomItem pick a
 * key by weighted draw from SeededRandom. The special lengths and extra win amounts are plain
 * per-item-type maps.
 */
using Entitas;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
using Alsanor.Utils;

namespace Alsanor.Hex4
{
    public class Round : IRound
    {
        [Inject]
        public ILevel level { get; set; }

        public bool createSuperGems { get; set; }
        public bool createPossibleMove { get; set; }

        public int maxMoves { get; set; }
        public int moves { get; set; }
        public int cascades { get; set; }

        public int initialObjectiveHitpoints { get; set; }
        public int objectiveHitpoints { get; set; }

        /* Progress is an indicator if the board is a good position or a bad position */
        public float progress { get; set; }

        /// <summary>
        /// Smallest length over all registered special item types; with none registered it stays
        /// int.MaxValue.
        /// </summary>
        public int specialMinLength
        {
            get
            {
                var specialMinLength = int.MaxValue;
                foreach (var e in _specialMinLengths)
                {
                    specialMinLength = Math.Min(specialMinLength, e.Value);
                }
                return specialMinLength;
            }
        }

        public int comboMinLength { get; set; }

        /// <summary>
        /// The weights as given, kept so that the filter can be applied again whenever the
        /// exclusions change.
        /// </summary>
        private IDictionary<ColorId, int> _colorSpawnPercentages = new Dictionary<ColorId, int>();
        /// <summary>
        /// The weights without excluded colors, rebuilt as a new dictionary by ApplyColorFilter.
        /// </summary>
        private IDictionary<ColorId, int> _filteredColorSpawnPercentages = new Dictionary<ColorId, int>();
        public IDictionary<ColorId, int> colorSpawnPercentages
        {
            // Returns the filtered copy, so writes to the returned dictionary are lost at the next
            // filter run.
            get { return _filteredColorSpawnPercentages; }
            // The passed dictionary is stored by reference and filtered at once. Later changes
            // made to it show up only after the next exclusion change or assignment.
            set { _colorSpawnPercentages = value; ApplyColorFilter(); }
        }

        /* Game mode must not be changed in the middle of the round!
         * E.g. from normal to special mode! If so, make this readonly and add special rounds! */
        public GameMode gameMode { get; set; }

        public PhaseType pausedPhase { get; set; }
        public bool showHint { get; set; }
        public IList<ColorId> colorOrder { get; set; }

        public int illegalMoves { get; set; }

        public LastActionType lastActionType { get; set; }

        private IDictionary<ItemTypeId, int> _specialMinLengths = new Dictionary<ItemTypeId, int>();
        private List<ColorId> _excludedColors = new List<ColorId>();
        private Dictionary<ItemTypeId, int> _extraObjectiveMap = new Dictionary<ItemTypeId, int>();

        public Round() { }

        public void AddSpecialLength(ItemTypeId typeId, int length)
        {
            _specialMinLengths[typeId] = length;
        }

        /// <summary>
        /// Throws KeyNotFoundException for a type that was never given a length through
        /// AddSpecialLength.
        /// </summary>
        public int GetSpecialLength(ItemTypeId typeId)
        {
            return _specialMinLengths[typeId];
        }
        /// <summary>
        /// Amounts add up across calls; for example, adding 2 and then 3 for one item type gives 5.
        /// </summary>
        public void AddToWinningCondition(ItemTypeId itemId, int amount)
        {
            var value = 0;
            _extraObjectiveMap.TryGetValue(itemId, out value);
            _extraObjectiveMap[itemId] = amount + value;
        }
        /// <summary>
        /// Returns 0 for an item type with no extra amount.
        /// </summary>
        public int GetExtraWinningCondition(ItemTypeId itemId)
        {
            var amount = 0;
            _extraObjectiveMap.TryGetValue(itemId, out amount);
            return amount;
        }

        /// <summary>
        /// Draws by weight with a default of "color1" and the weights used as given.
        /// </summary>
        public string GetRandomItem(IDictionary<string, int> spawnPercentages)
        {
            return GetRandomItem<string>(spawnPercentages, "color1", false);
        }

        public ColorId GetRandomColor(bool ignorePercentages)
        {
            return GetRandomItem<ColorId>(colorSpawnPercentages, ColorId.None, ignorePercentages);
        }

        /// <summary>
        /// Sums the weights, draws a number with SeededRandom.NextInt(max) and walks the entries,
        /// returning the first key whose running total exceeds the draw. For example, with weights
        /// 50, 30 and 20, a draw of 60 passes 50 and stops at 80, so the second key is picked. When
        /// no running total exceeds the draw, defaultValue is returned.
        /// </summary>
        public T GetRandomItem<T>(IDictionary<T, int> spawnPercentages, T defaultValue, bool ignorePercentages)
        {
            T color = defaultValue;
            var max = 0;
            foreach (var e in spawnPercentages)
            {
                max += GetPercentage(e.Value, ignorePercentages);
            }
            var random = SeededRandom.NextInt(max);
            int threshold = 0;
            foreach (var e in spawnPercentages)
            {
                threshold += GetPercentage(e.Value, ignorePercentages);
                if (random < threshold)
                {
                    color = e.Key;
                    break;
                }
            }
            return color;
        }

        private int GetPercentage(int value, bool ignorePercentages)
        {
            // In equal-chance mode every non-zero weight becomes 1 and zero stays 0, so colors set
            // to 0 are never drawn in either mode.
            return ignorePercentages && value != 0 ? 1 : value;
        }

        /// <summary>
        /// The color is appended even if already listed, so RemoveExcludeColor removes only one of
        /// the copies.
        /// </summary>
        public void AddExcludesColor(ColorId id)
        {
            _excludedColors.Add(id);
            ApplyColorFilter();
        }

        public void RemoveExcludeColor(ColorId id)
        {
            _excludedColors.Remove(id);
            ApplyColorFilter();
        }

        public void ClearExcludedColors()
        {
            _excludedColors.Clear();
            ApplyColorFilter();
        }

        /// <summary>
        /// Rebuilds the filtered weights from the stored weights, keeping each pair whose color is
        /// not in the exclusion list.
        /// </summary>
        private void ApplyColorFilter()
        {
            if (_excludedColors != null)
            {
                _filteredColorSpawnPercentages = new Dictionary<ColorId, int>();
                foreach (var pair in _colorSpawnPercentages)
                {
                    if (!_excludedColors.Contains(pair.Key))
                    {
                        _filteredColorSpawnPercentages.Add(pair);
                    }
                }
            }
            else
            {
                _filteredColorSpawnPercentages = _colorSpawnPercentages;
            }
        }
    }
}
