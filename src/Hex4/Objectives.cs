/*
 * Counts objective progress by color, item type, fractional item type and companion skill.
 * AddColor and AddType add to a running total and to a per-move counter at once. CountOneMoveClear
 * folds the per-move counters into per-key maxima and clears them, so GetOMCColorCount and
 * GetOMCTypeCount report the largest amount reached within one move. Every getter seeds a missing
 * key with 0 through EnsureValue before reading, so unknown keys read as 0 and end up stored.
 */
using Alsanor.Utils;
using System;
using System.Collections.Generic;
using Entitas;

namespace Alsanor.Hex4
{
    public class Objectives : IObjectives
    {
        /// <summary>
        /// Returns the live dictionary, so callers that change it change the totals.
        /// </summary>
        public IDictionary<ColorId, int> colors { get { return _colors; } }
        public IDictionary<ItemTypeId, int> types { get { return _types; } }

        private IDictionary<ColorId, int> _colors = new Dictionary<ColorId, int>();
        private IDictionary<ItemTypeId, int> _types = new Dictionary<ItemTypeId, int>();
        /// <summary>
        /// Fractional progress per type, kept apart from the int counts and added to them in
        /// GetTypeCount.
        /// </summary>
        private IDictionary<ItemTypeId, float> _types_float = new Dictionary<ItemTypeId, float>();

        // Subtypes
        private IDictionary<CompanionTypeId, int> skills = new Dictionary<CompanionTypeId, int>();

        //After OneMove
        private IDictionary<ColorId, int> _omc_colors = new Dictionary<ColorId, int>();
        /// <summary>
        /// Counts for the move in progress, emptied by CountOneMoveClear.
        /// </summary>
        private IDictionary<ItemTypeId, int> _omc_types = new Dictionary<ItemTypeId, int>();

        //Maximum achieved After OneMove
        private IDictionary<ColorId, int> _omc_colors_max = new Dictionary<ColorId, int>();
        /// <summary>
        /// The largest single-move count seen for each key, kept until the object is replaced.
        /// </summary>
        private IDictionary<ItemTypeId, int> _omc_types_max = new Dictionary<ItemTypeId, int>();

        public Objectives() { }

        // Skill Objectives
        public void AddSkill(CompanionTypeId skillType, int num = 1)
        {
            skills.EnsureValue(skillType, 0);
            skills[skillType] += num;
        }


        // Item Type Objectives
        public void AddType(ItemTypeId type, int num = 1)
        {
            // Both the total and the current move's counter grow, so one call shows in
            // GetTypeCount and, after CountOneMoveClear, in GetOMCTypeCount.
            AddCount(_types, type, num);
            AddCount(_omc_types, type, num);
        }

        /// <summary>
        /// With the default num of 0 the call only makes sure the key exists.
        /// </summary>
        public void AddTypeFloat(ItemTypeId type, float num = 0)
        {
            _types_float.EnsureValue(type, 0);
            _types_float[type] += num;
        }


        public float GetTypeFloat(ItemTypeId type)
        {
            _types_float.EnsureValue(type, 0);
            return _types_float[type];
        }

        public int GetTypeCount(ItemTypeId type)
        {
            var val = GetCount(_types, type);
            // The float total is cut off toward zero, for example int count 4 plus float 2.7 gives
            // 6.
            val += (int) GetTypeFloat(type);
            return val;
        }

        //Looking at specific OneMoveClear
        public int GetOMCTypeCount(ItemTypeId type)
        {
            return GetCount(_omc_types_max, type);
        }

        //COLOR OBJECTIVES

        public void AddColor(ColorId color, int num = 1)
        {
            AddCount(_colors, color, num);
            AddCount(_omc_colors, color, num);
        }

        public int GetColorCount(ColorId color)
        {
            return GetCount(_colors, color);
        }

        /// <summary>
        /// Sums the totals of each listed color; a color listed twice is counted twice.
        /// </summary>
        public int GetColorCount(IList<ColorId> colors)
        {
            var objectiveSum = 0;
            foreach(var color in colors)
            {
                objectiveSum += GetColorCount(color);
            }
            return objectiveSum;
        }

        public int GetSkillCount(CompanionTypeId skillType)
        {
            skills.EnsureValue(skillType, 0);
            return skills[skillType];
        }

        /// <summary>
        /// Adds up all skill counts regardless of type; skills have no per-move tracking.
        /// </summary>
        public int GetTotalSkillCount()
        {
            int amount = 0;
            foreach(var s in skills)
            {
                amount += s.Value;
            }
            return amount;
        }

        //Looking at specific OneMoveClear
        public int GetOMCColorCount(ColorId color)
        {
            return GetCount(_omc_colors_max, color);
        }

        /// <summary>
        /// For example, clearing 3 red in one move and 5 red in the next leaves a red maximum of 5;
        /// a later move with 2 red leaves it at 5. Calling this once per finished move keeps the
        /// counters from spanning several moves.
        /// </summary>
        public void CountOneMoveClear()
        {
            //Store Maximum
            foreach (var col in _omc_colors)
            {
                if (!_omc_colors_max.ContainsKey(col.Key) || _omc_colors_max[col.Key] < col.Value)
                    _omc_colors_max[col.Key] = col.Value;
                    
            }
            //Reset
            _omc_colors.Clear();

            foreach (var typ in  _omc_types)
            {
                if (!_omc_types_max.ContainsKey(typ.Key) || _omc_types_max[typ.Key] < typ.Value)
                    _omc_types_max[typ.Key] = typ.Value;            
            }
            //Reset
            _omc_types.Clear();
        }

        /// <summary>
        /// Shared by colors and types: the key is seeded with 0, then the amount is added.
        /// </summary>
        private void AddCount<T>(IDictionary<T, int> dict, T key, int value)
        {
            dict.EnsureValue(key, 0);
            dict[key] += value;
        }

        private int GetCount<T>(IDictionary<T, int> dict, T key)
        {
            dict.EnsureValue(key, 0);
            return dict[key];
        }
    }
}
