/*
 * Holds the player's skill-item counts, loaded from and exported as one JSON string under the
 * BAGPACK key.
 */
using System.Collections.Generic;
using Alsanor.Foundation.Json;

namespace Alsanor.Hex4
{
    public class Bagpack
    {
        private const string BACKPACK = "BAGPACK";
        /// <summary>
        /// key = skill item's Id, value = number of item 
        /// </summary>
        private Dictionary<int, int> skillItems = new Dictionary<int, int>();
        public Bagpack()
        {
        }

        public void Update(JSONNode data)
        {
            skillItems.Clear ();
			// The old dictionary is cleared and then replaced by the deserialized one, so no
			// earlier counts survive an Update.
			skillItems = JSON.Deserialize <Dictionary<int, int>>(data.GetString(BACKPACK, null));
        }

        public IDictionary<string, string> Export()
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            result[BACKPACK] = JSON.Serialize(skillItems, false, 1, ' ');
            return result;
        }

        /// <summary>
        /// TryGetValue leaves num at 0 for an unknown ID, so a missing item reads as zero.
        /// </summary>
        public int GetBuffNumByID(int id)
        {
            int num = 0;
            skillItems.TryGetValue(id, out num);

            return num;
        }
    }
}
