/*
 * Activity kinds with explicit numbers: None is 0 and the default, 1 to 15 run without gaps, and
 * the rate-up kinds sit in separate ranges.
 */
namespace Alsanor.Hex4 {
    public enum ActivityType {

        None = 0,

        DiscountCurrency = 1,

        DiscountEnergy = 2,

        DiscountCoin = 3,

        DiscountGacha = 4,

        DiscountRevive = 5,

        DiscountBuff = 6,

        DiscountSkill = 7,

        GachaCreditUp = 8,

        DailyLogin = 9,

        EnergyRecharge = 10,

        ToysScoreUp = 11,

        ThemeScoreUp = 12,

        PayUnlockMini = 13,

        FirstCoinDouble = 14,

        NormalDigest = 15,

        /// <summary>
        /// RateUp members take 101 to 105 and RateUpTheme members take 201 to 204, so the values
        /// are sparse and can't index an array sized by member count.
        /// </summary>
        RateUp1000 = 101,

        RateUp2000 = 102,

        RateUp3000 = 103,

        RateUp4000 = 104,

        RateUp5000 = 105,

        RateUpTheme1 = 201,

        RateUpTheme2 = 202,

        RateUpTheme3 = 203,

        RateUpTheme4 = 204
    }
}
