using System.Collections.Generic;
using Alsanor.Foundation.Json;

namespace Alsanor.Hex4
{
    /// <summary>
    /// State of the player's "my page": the newest gacha item to show there and the count of
    /// levels started (AddPuzzleNum, one per level start).
    /// </summary>
    public class MyPageData
    {
        private const string NEW_ITEM = "newItem";
        private const string PUZZLE_NUM = "puzzleNum";

        /// <summary>Id of the last new gacha item, 0 for none.</summary>
        public int newItem { get; set; }

        public int puzzleNum { get; private set; }

        public MyPageData()
        {
        }

        public void AddPuzzleNum()
        {
            puzzleNum++;
        }

        /// <summary>
        /// Reads the saved form written by Export.
        /// </summary>
        public void Update(JSONNode data)
        {
            newItem = data == null ? 0 : data.GetInt(NEW_ITEM, 0);
            puzzleNum = data == null ? 0 : data.GetInt(PUZZLE_NUM, 0);
        }

        public IDictionary<string, object> Export()
        {
            Dictionary<string, object> result = new Dictionary<string, object>();
            result[NEW_ITEM] = newItem;
            result[PUZZLE_NUM] = puzzleNum;
            return result;
        }
    }
}
