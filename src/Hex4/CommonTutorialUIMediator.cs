using Alsanor.Strange.Mediators;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Mediates the app's tutorial overlay: each step of a common tutorial (ShowCommonTutorialStep
	/// Signal) puts its localised text up with the teacher at the step's position and lays out the
	/// step; the overlay goes when the tutorial ends. The view moves the tutorial on (toNextStep:
	/// the running common tutorial's next step) and can ask for the last step again
	/// (refreshLastStep).
	/// </summary>
	public class CommonTutorialUIMediator : Mediator<ICommonTutorialUIView>
	{
		[Inject]
		public ShowCommonTutorialStepSignal showTutorialStep { get; set; }

		[Inject]
		public HideCommonTutorialSignal hideTutorial { get; set; }

		[Inject]
		public CommonTutorialSignal commonTutorial { get; set; }

		[Inject]
		public ILocalizationService localizationService { get; set; }

		public override void OnRegister()
		{
			base.OnRegister();
			view.refreshLastStep = RefreshLastStep;
			view.toNextStep = ToNextStep;
			showTutorialStep.AddListener(OnShowTutorialStep);
			hideTutorial.AddListener(OnHideTutorial);
		}

		public override void OnRemove()
		{
			view.refreshLastStep = null;
			view.toNextStep = null;
			showTutorialStep.RemoveListener(OnShowTutorialStep);
			hideTutorial.RemoveListener(OnHideTutorial);
			base.OnRemove();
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

		/// <summary>
		/// An empty name runs the next step of the tutorial that is bound now.
		/// </summary>
		private void ToNextStep()
		{
			commonTutorial.Dispatch(string.Empty);
		}
	}
}
