namespace Alsanor.Hex4
{
	/// <summary>
	/// One transition of the ui config: the managed view event "screenId!eventId" (screenId empty
	/// for an event from anywhere) and the screen stack it leads to. finalState is a stack
	/// ("Game|GameHUD"), "+Screen" (put Screen on top of the current stack), "-" (close the
	/// screen that sent the event, else the top screen) or "=" (keep the stack).
	/// </summary>
	public class UITransition
	{
		public UITransition(string screenId, string eventId, string finalState)
		{
			this.screenId = screenId ?? string.Empty;
			this.eventId = eventId;
			this.finalState = finalState;
		}

		public string screenId { get; private set; }
		public string eventId { get; private set; }
		public string finalState { get; private set; }

		public bool Matches(string screenId, string eventId)
		{
			return this.screenId == (screenId ?? string.Empty) && this.eventId == eventId;
		}

		public override string ToString()
		{
			return screenId + UIFlow.EVENT_SEPARATOR + eventId + " -> " + finalState;
		}
	}
}
