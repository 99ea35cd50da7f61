using UnityEngine;

namespace Alsanor.Hex4
{
    /// <summary>
    /// One row of the level highscore list.
    /// </summary>
    public class HighscoreItemData
    {
        /// <summary>
        /// What a friend can be sent from the row: nothing (the local player), a life or energy.
        /// </summary>
        public enum FacebookSendType
        {
            None,
            Life,
            Energy
        }

        /// <summary>Zero-based place in the list.</summary>
        public int index { get; set; }
        public string name { get; set; }
        public int score { get; set; }
        public Sprite sprite { get; set; }
        public string facebookId { get; set; }
        public FacebookSendType sendType { get; set; }
        public bool sendAvailable { get; set; }
    }
}
