namespace Alsanor.Hex4
{
	/// <summary>
	/// Names of the confirm dialog's button layouts, for ICommonConfirm.state; CommonView draws
	/// them.
	/// </summary>
	public static class CommonConfirmView
	{
		public static class State
		{
			/// <summary>The message with a single (blue) confirm button.</summary>
			public const int BlueButton = CommonView.STATE_MESSAGE_ONE_BT;
		}
	}
}
