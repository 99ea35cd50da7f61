namespace Alsanor.Hex4
{
	/// <summary>
	/// Mediates the tutorial's text overlay: each step shown (ShowTutorialStepSignal) puts its
	/// localised text up at the step's companion position and lets the view lay out the step's
	/// highlights; the overlay goes when the tutorial hides. The view can ask for the last step
	/// again (refreshLastStep), e.g. after it was rebuilt.
	/// </summary>
	public class TutorialUIMediator : ManagedMediator<ITutorialUIView>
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

		protected override void WireUp()
		{
			view.refreshLastStep = RefreshLastStep;
			base.WireUp();
		}

		protected override void TearDown()
		{
			view.refreshLastStep = null;
			base.TearDown();
		}

		private void OnShowTutorialStep(TutorialViewData data)
		{
			view.currentViewData = data;
			view.delay = data.delay;
			string text = string.IsNullOrEmpty(data.text) ? string.Empty : localizationService.GetText(data.text);
			view.Show(text, data.position);
			view.RefreshTutorial(data);
		}

		private void OnHideTutorial()
		{
			view.currentViewData = null;
			view.Hide();
		}

		private void RefreshLastStep()
		{
			if (view.currentViewData != null)
			{
				view.RefreshTutorial(view.currentViewData);
			}
		}
	}
}
