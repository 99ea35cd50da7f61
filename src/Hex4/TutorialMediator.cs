using Alsanor.Strange.Mediators;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Mediates the tutorial's helping hand on the board: it moves along the waypoints of the step
	/// being shown (ShowTutorialStepSignal) and hides with the step or when the tutorial closes.
	/// </summary>
	public class TutorialMediator : Mediator<ITutorialView>
	{
		[Inject]
		public ShowTutorialStepSignal showTutorialStep { get; set; }

		[Inject]
		public HideTutorialSignal hideTutorial { get; set; }

		public override void OnRegister()
		{
			showTutorialStep.AddListener(OnShowTutorialStep);
			hideTutorial.AddListener(OnHideTutorial);
			base.OnRegister();
		}

		public override void OnRemove()
		{
			showTutorialStep.RemoveListener(OnShowTutorialStep);
			hideTutorial.RemoveListener(OnHideTutorial);
			base.OnRemove();
		}

		private void OnShowTutorialStep(TutorialViewData data)
		{
			if (data != null && data.helpingHand != null && data.helpingHand.Count > 0)
			{
				view.AnimateHelpingHand(data.helpingHand);
			}
			else
			{
				view.HideHelpingHand();
			}
		}

		private void OnHideTutorial()
		{
			view.HideHelpingHand();
		}
	}
}
