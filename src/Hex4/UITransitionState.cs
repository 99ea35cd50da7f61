namespace Alsanor.Hex4
{
	/// <summary>
	/// Counts the views that are playing a show or hide animation. transitionDuration is the
	/// longest duration registered since the count was last zero.
	/// </summary>
	public class UITransitionState : IUITransitionState
	{
		public bool transitionsActive
		{
			get { return amountViewsInTransition > 0; }
		}

		public int amountViewsInTransition { get; private set; }

		public float transitionDuration { get; private set; }

		public void RegisterTransition()
		{
			amountViewsInTransition++;
		}

		public void UnregisterTransition()
		{
			if (amountViewsInTransition > 0)
			{
				amountViewsInTransition--;
			}
			if (amountViewsInTransition == 0)
			{
				transitionDuration = 0f;
			}
		}

		public void RegisterTransitionDuration(float duration)
		{
			if (duration > transitionDuration)
			{
				transitionDuration = duration;
			}
		}
	}
}
