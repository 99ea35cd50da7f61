/*
 * Holds the counts for one boost. The stored amount and the purchased amount go through Update and
 * Export, while the free and used counts live only in memory. HasAmount and IsExceedUseLimit
 * answer from those fields, and a static helper formats a count of seconds as a timer.
 */
using System.Collections.Generic;
using Alsanor.Foundation.Json;

namespace Alsanor.Hex4
{
    public class BoostData
    {
        private const string AMOUNT_KEY = "amount";
        private const string NEXT_REFILL_AT_KEY = "nextRefillAt";
        private const string AMOUNT_PURCHASED_KEY = "amountPurchased";
        public const int USE_AMOUNT_LIMIT_PER_LEVEL = 100;

        public int useAmount;
        public int freeAmount;

        private int _amount;

        public int amount {
            get { return _amount; }
            set { _amount = value; }
        }

        /// <summary>
        /// True from the 100th use on: useAmount 99 gives false, and 100 gives true.
        /// </summary>
        public bool IsExceedUseLimit()
        {
            if (useAmount >= USE_AMOUNT_LIMIT_PER_LEVEL) {
                return true;
            } else {
                return false;
            }
        }

        /// <summary>
        /// Either a positive free count or a positive stored amount is enough; the free count is
        /// checked first.
        /// </summary>
        public bool HasAmount()
        {
            if(freeAmount > 0) {
                return true;
            } else if(amount > 0) {
                return true;
            } else {
                return false;
            }
        }

        public int amountPurchased { get; set; }

        /// <summary>
        /// Missing keys read as 0, and useAmount and freeAmount are left as they were.
        /// </summary>
        public void Update(JSONNode data)
        {
            amount = data.GetInt(AMOUNT_KEY, 0);
            amountPurchased = !data.HasKey(AMOUNT_PURCHASED_KEY) ? 0 : data.GetInt(AMOUNT_PURCHASED_KEY, 0);
        }

        public IDictionary<string, int> Export()
        {
            Dictionary<string, int> result = new Dictionary<string, int>();
            result[AMOUNT_KEY] = amount;
            result[AMOUNT_PURCHASED_KEY] = amountPurchased;

            return result;
        }

        /// <summary>
        /// Splits seconds into hours, minutes and seconds, pads each to two digits and passes them
        /// as template arguments 0, 1 and 2; 3725 gives "01", "02", "05". Hours above 99 keep all
        /// their digits.
        /// </summary>
        public static string GetFormatedRemainingTime(string timerTemplate, int remainingTime)
        {
            int hour = remainingTime / 60 / 60;
            int minute = (remainingTime / 60) % 60;
            int second = remainingTime % 60;

            string hourStr = hour >= 10 ? hour.ToString() : "0" + hour;
            string minuteStr = minute >= 10 ? minute.ToString() : "0" + minute;
            string secondStr = second >= 10 ? second.ToString() : "0" + second;
            return string.Format(timerTemplate, hourStr, minuteStr, secondStr);
        }
    }
}
