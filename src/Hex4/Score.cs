/*
 * Adds up a score total with a multiplier and keeps a separate score for each field index.
 * AddScore scales and truncates the amount, adds it to the total, and adds the same value to that
 * field's slot, growing the list with zeros as needed.
 */
using System;
using System.Collections.Generic;

namespace Alsanor.Hex4
{
    public class Score : IScore
    {
        public int amount { get { return _amount; } set { _amount = value; } }
        public int amountBySkill { get { return _amountBySkill; } set { _amountBySkill = value; } }

        private int _amount;
        private int _amountBySkill;
        private float _multiplier = 1.0f;
        private List<int> fieldScores = new List<int>();

        public Score()
        { }

        /// <summary>
        /// Clears only the per-field scores; amount, amountBySkill and the multiplier stay.
        /// </summary>
        public void Reset()
        {
            fieldScores.Clear();
        }

        public void AddScore(int amount, int fieldIndex)
        {
            // The product is truncated toward zero, for example 15 with multiplier 1.5 gives 22.
            int scoreAmount = (int) (amount * _multiplier);
            _amount += scoreAmount;

            // Pads with zeros so that fieldIndex is a valid slot; for example, index 3 on an empty
            // list adds four zero slots.
            for (var i = fieldScores.Count; i <= fieldIndex; i++)
            {
                fieldScores.Add(0);
            }
            fieldScores[fieldIndex] += scoreAmount;
        }

        public void SetMultiplier(float multiplier)
        {
	        _multiplier = multiplier;
        }

        public int GetFieldScore(int fieldIndex)
        {
            // Indices past the end of the list read as 0 instead of throwing.
            return (fieldIndex >= fieldScores.Count) ? 0 : fieldScores[fieldIndex];
        }
    }
}
