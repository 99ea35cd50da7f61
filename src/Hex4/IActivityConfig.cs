/*
 * Activity settings made of read-only bool switches for discounts and other features, int and
 * float parameters for rate-up, score-up and coin-double, CheckActivity, and a lookup of one
 * IActivity by int type.
 */
namespace Alsanor.Hex4 {
    public interface IActivityConfig : IUpdateable {

        bool discountCurrency { get; }

        bool discountEnergy { get; }

        bool discountCoin { get; }

        bool discountGacha { get; }

        bool discountRevive { get; }

        bool discountBuff { get; }

        bool discountSkill { get; }

        bool creditUp { get; }

        int rateUpAvatar { get; }

        int rateUpTheme { get; }

        bool dailyLogin { get; }

        bool energyRecharge { get; }

        bool payUnlockMini { get; }

        int toysScoreUpAvatar { get; }

        float toysScoreUpRate { get; }

        int coinDoubleLevel { get; }

        int coinDoubleAvatar { get; }

        int themeScoreUpLevel { get; }

        float themeScoreUpRate { get; }

        int themeScoreUpAvatar { get; }

        /// <summary>
        /// Unlike the getters above, these two flags also have setters, so code outside the
        /// implementation can turn them on or off.
        /// </summary>
        bool toysScoreUp { get; set; }

        bool themeScoreUp { get; set; }

        void CheckActivity();

        IActivity GetActivity(int type);
    }
}
