namespace Alsanor.Hex4
{
    /// <summary>
    /// Layouts of the common confirm dialog, for ICommonConfirm.state (an int; some callers cast,
    /// most do not). CommonView picks its layout by these numbers, so each one is the CommonView
    /// state whose layout fits what its callers show.
    /// </summary>
    public class CommonConfirmState
    {
        /// <summary>Text with confirm and cancel buttons.</summary>
        public const int Normal = CommonView.STATE_MESSAGE;
        /// <summary>Text with confirm and cancel buttons (language change, sign out).</summary>
        public const int ConfirmCancel = CommonView.STATE_MESSAGE;
        /// <summary>Text with one button.</summary>
        public const int ConfirmOnly = CommonView.STATE_MESSAGE_ONE_BT;
        /// <summary>Not enough currency, offer to buy more.</summary>
        public const int BuyCurrency = CommonView.STATE_BUY;
        public const int REWARD = CommonView.STATE_REWARD;
        /// <summary>
        /// "Facebook unavailable" notice of the add lives screen; the other screens that show this
        /// notice use state 5.
        /// </summary>
        public const int AddLife = CommonView.STATE_FAILED;
    }
}
