/*
 * Turns a JSON array of activities into current flags and values for discounts, rate-ups and score
 * bonuses. Update rebuilds the stored list, keeping only entries marked usable whose minimum
 * version the app version meets, then calls CheckActivity. CheckActivity resets every derived
 * property and reapplies each stored activity whose time window contains the local time now, so
 * calling it again refreshes the flags as windows open and close. GetActivity searches the same
 * stored list by type.
 */
using System;
using System.Collections.Generic;
using Alsanor.Foundation.Json;
using UnityEngine;

namespace Alsanor.Hex4
{
	public class ActivityConfig : IActivityConfig, IUpdateable
    {
        public bool discountCurrency { get; private set; }
        public bool discountEnergy { get; private set; }

        public bool discountCoin { get; private set; }
        public bool discountGacha { get; private set; }
        public bool discountRevive { get; private set; }
        public bool discountBuff { get; private set; }
        public bool discountSkill { get; private set; }

        public bool creditUp { get; private set; }

        public int rateUpAvatar { get; private set; }
        public int rateUpTheme { get; private set; }

        public bool dailyLogin { get; private set; }
        public bool energyRecharge { get; private set; }

        public bool payUnlockMini { get; private set; }

		/// <summary>
		/// Holds every activity kept by the last Update, including ones whose window has not opened
		/// or has closed; only CheckActivity filters by time.
		/// </summary>
		private IList<IActivity> _activitys = new List<IActivity>();

        #region toys

        // toy tune style
        public int toysScoreUpAvatar { get; private set; }
        /// <summary>
        /// Settable from outside and, like themeScoreUp, neither reset nor set by CheckActivity.
        /// </summary>
        public bool toysScoreUp { get; set; }
        public float toysScoreUpRate { get; private set; }

        // coin tune style
        public int coinDoubleLevel { get; private set; }
        public int coinDoubleAvatar { get; private set; }

        // theme tune style
        public int themeScoreUpLevel { get; private set; }
        public bool themeScoreUp { get; set; }
        public float themeScoreUpRate { get; private set; }

        public int themeScoreUpAvatar { get; private set; }

        #endregion
        public void CheckActivity()
        {
            discountCurrency = false;
            discountEnergy = false;

            discountCoin = false;
            discountGacha = false;
            discountRevive = false;
            discountBuff = false;
            discountSkill = false;
            creditUp = false;
            rateUpAvatar = 0;
            rateUpTheme = 0;
            dailyLogin = false;
            energyRecharge = false;
            payUnlockMini = false;

            toysScoreUpAvatar = 0;
            toysScoreUpRate = 0f;
            // coinDoubleLevel rests at -1 rather than 0 when no first-coin-double activity is
            // running.
            coinDoubleLevel = -1;
            coinDoubleAvatar = 0;
            themeScoreUpLevel = 0;
            themeScoreUpRate = 0f;
            themeScoreUpAvatar = 0;

            // An activity counts as running when start_time <= now <= over_time, both ends
            // included, using local time.
            DateTime now = DateTime.Now;
            foreach (IActivity item in _activitys)
            {
                if (item.start_time > now || item.over_time < now)
                    continue;
                // Types 101 to 105 and 201 to 205 are handled before the switch and store the type
                // number itself; when several are running, the last one in the list wins.
                if (item.type > 100 && item.type < 106)
                {
                    rateUpAvatar = item.type;
                }
                else if (item.type > 200 && item.type < 206)
                {
                    rateUpTheme = item.type;
                }
                else
                {
                    switch (item.type)
                    {
                        case (int)ActivityType.DiscountCurrency:
                            discountCurrency = true;
                            break;
                        case (int)ActivityType.DiscountEnergy:
                            discountEnergy = true;
                            break;
                        case (int)ActivityType.DiscountCoin:
                            discountCoin = true;
                            break;
                        case (int)ActivityType.DiscountGacha:
                            discountGacha = true;
                            break;
                        case (int)ActivityType.GachaCreditUp:
                            creditUp = true;
                            break;
                        case (int)ActivityType.DiscountRevive:
                            discountRevive = true;
                            break;
                        case (int)ActivityType.DiscountBuff:
                            discountBuff = true;
                            break;
                        case (int)ActivityType.DiscountSkill:
                            discountSkill = true;
                            break;
                        case (int)ActivityType.DailyLogin:
                            dailyLogin = true;
                            break;
                        case (int)ActivityType.EnergyRecharge:
                            energyRecharge = true;
                            break;
                        case (int)ActivityType.ToysScoreUp:
                            if (!string.IsNullOrEmpty(item.arg))
                            {
                                // The argument is a rate and a number, e.g. "1.5,101003" gives
                                // rate 1.5 and avatar 101 by integer division. Any other part
                                // count leaves the reset values, and a part that does not parse
                                // throws.
                                string[] args = item.arg.Split(',');
                                if (args.Length == 2)
                                {
                                    toysScoreUpRate = float.Parse(args[0], System.Globalization.CultureInfo.InvariantCulture);
                                    toysScoreUpAvatar = int.Parse(args[1]) / 1000;
                                }
                            }
                            break;
                        case (int)ActivityType.PayUnlockMini:
                            payUnlockMini = true;
                            break;
                        case (int)ActivityType.FirstCoinDouble:
                            if (!string.IsNullOrEmpty(item.arg))
                            {
                                // The argument is level then number, e.g. "3,205000" gives level 3
                                // and avatar 205. A later running activity of the same type
                                // overwrites these.
                                string[] args = item.arg.Split(',');
                                if (args.Length == 2)
                                {
                                    coinDoubleLevel = int.Parse(args[0]);
                                    coinDoubleAvatar = int.Parse(args[1]) / 1000;
                                }
                            }
                            break;
                        case (int)ActivityType.ThemeScoreUp:
                            if (!string.IsNullOrEmpty(item.arg))
                            {
                                string[] args = item.arg.Split(',');
                                // Needs exactly three parts: level, a number divided by 1000, then
                                // a rate parsed with the invariant culture. For example,
                                // "2,301500,1.2" gives level 2, avatar 301 and rate 1.2.
                                if (args.Length == 3)
                                {
                                    themeScoreUpLevel = int.Parse(args[0]);
                                    themeScoreUpAvatar = int.Parse(args[1]) / 1000;
                                    themeScoreUpRate = float.Parse(args[2], System.Globalization.CultureInfo.InvariantCulture);
                                }
                            }
                            break;
                    }
                }
            }
        }
  
        /// <summary>
        /// Returns the first stored activity of the given type, whether or not its window is open,
        /// or null when none matches.
        /// </summary>
        public IActivity GetActivity(int type)
        {
            foreach (IActivity item in _activitys)
            {
                if (item.type == type)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Compares version parts numerically from left to right and returns the first nonzero
        /// difference; arrays of different lengths return -1. For example, {"1","4","0"} against
        /// {"1","3","9"} gives 1, and {"1","4"} against {"1","4","0"} gives -1. A part that is not
        /// an integer throws.
        /// </summary>
        int CompareVersion(string[] verA, string[] verB)
        {
            int dif = 0;
            if (verA.Length != verB.Length)
            {
                return -1;
            }

            for (int i = 0; i < verA.Length; i++)
            {
                dif = int.Parse(verA[i]) - int.Parse(verB[i]);
                if (dif != 0)
                {
                    return dif;
                }
            }
            return 0;
        }

        public void Update(JSONNode data)
        {
            // A null node returns before the list is cleared, so the previous activities and flags
            // stay in place.
            if (data == null)
            {
                return;
            }

            string[] appVer = Alsanor.Hex4.BuildEnvironmentConfig.current.appVersion.Split('.');

            _activitys.Clear();

            Alsanor.Foundation.Json.JSONArray activity_list = data.AsCollection();
            foreach (JSONNode activity_data in activity_list)
            {
                IActivity activity = new Activity();
                activity.Update(activity_data);
                // Entries without minver are dropped. A kept entry also needs the app version at
                // or above minver and usable equal to 1, e.g. app 1.4.0 keeps minver 1.3.9 but
                // drops minver 1.4, since the part counts differ.
                if (!string.IsNullOrEmpty(activity.minVer))
                {
                    int cmp = CompareVersion(appVer, activity.minVer.Split('.'));
                    if (cmp >= 0 && activity.usable == 1)
                    {
                        _activitys.Add(activity);
                    }
                }
            }
            // Recomputing here keeps the derived values in step with the list just built.
            CheckActivity();
        }
    }
}
