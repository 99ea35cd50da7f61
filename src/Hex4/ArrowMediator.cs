/*
 * Keeps the arrow in step with the tutorial and game UI signals: a tutorial step's arrow wins, and
 * the companion reminder is recalculated on each UI update only while no tutorial arrow is up.
 */
using Alsanor.Strange.Mediators;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Mediates the pointing arrow: it shows where the current tutorial step points
	/// (TutorialStep.showArrow, arrowPosition), and outside a tutorial it points at the companion
	/// once the companion has stood charged and unused for the settings'
	/// companionReminderArrowMovesAmount moves.
	/// </summary>
	public class ArrowMediator : Mediator<IArrowView>
	{
		[Inject]
		public ShowTutorialStepSignal showTutorialStep { get; set; }

		[Inject]
		public HideTutorialSignal hideTutorial { get; set; }

		[Inject]
		public UpdateGameUISignal updateGameUI { get; set; }

		[Inject]
		public ITutorial tutorial { get; set; }

		[Inject]
		public ICompanion companion { get; set; }

		[Inject]
		public IRoundStats roundStats { get; set; }

		[Inject]
		public ISettings settings { get; set; }

		/// <summary>
		/// While set, OnUpdateGameUI leaves the view alone, so the reminder cannot replace a step's
		/// arrow until the tutorial hides or a later step has none.
		/// </summary>
		private bool _tutorialArrow;

		public override void OnRegister()
		{
			showTutorialStep.AddListener(OnShowTutorialStep);
			hideTutorial.AddListener(OnHideTutorial);
			updateGameUI.AddListener(OnUpdateGameUI);
			view.Set(false, ArrowPostion.None);
			base.OnRegister();
		}

		public override void OnRemove()
		{
			showTutorialStep.RemoveListener(OnShowTutorialStep);
			hideTutorial.RemoveListener(OnHideTutorial);
			updateGameUI.RemoveListener(OnUpdateGameUI);
			base.OnRemove();
		}

		private void OnShowTutorialStep(TutorialViewData data)
		{
			TutorialStep step = tutorial.GetCurrentStep();
			// A step whose arrowPosition is None shows no arrow, even with showArrow set.
			_tutorialArrow = step != null && step.showArrow && step.arrowPosition != ArrowPostion.None;
			view.Set(_tutorialArrow, _tutorialArrow ? step.arrowPosition : ArrowPostion.None);
		}

		private void OnHideTutorial()
		{
			_tutorialArrow = false;
			view.Set(false, ArrowPostion.None);
		}

		private void OnUpdateGameUI()
		{
			if (_tutorialArrow)
			{
				return;
			}
			int reminderMoves = settings.companionReminderArrowMovesAmount;
			// A setting of zero or less turns the reminder off; with 3, a Ready companion and 3 or
			// more counted moves show it.
			bool remind = reminderMoves > 0
				&& companion.state == CompanionState.Ready
				&& roundStats.movesCompanionCharged >= reminderMoves;
			view.Set(remind, remind ? ArrowPostion.Companion : ArrowPostion.None);
		}
	}
}
