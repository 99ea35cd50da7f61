namespace Alsanor.Hex4
{
    /// <summary>
    /// Layouts of the common confirm dialog used by the world map, for ICommonConfirm.state.
    /// Like CommonConfirmState, each is the CommonView state whose layout fits its caller.
    /// </summary>
    public class CommonConfirmType
    {
        /// <summary>Yes/no question (quit the game).</summary>
        public const int RIGHT_BTN = CommonView.STATE_MESSAGE;
        /// <summary>Picture from the icon sprite with two buttons (rate us).</summary>
        public const int REWARD_TWO_BTN = CommonView.STATE_CHOOSE;
        /// <summary>Unlock picture from the icon with one button (feature unlocked).</summary>
        public const int GET_ONE_BTN = CommonView.STATE_UNLOCK;
    }
}
