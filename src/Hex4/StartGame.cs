/*
 * Starts a round: it records the match time and saves the user, tracks the round start, sets up
 * the score and objective UI animations, enters the input phase, applies passive skills, then
 * dispatches input setup and the first UI update. The command retains itself and queues a delayed
 * tutorial advance on the main thread. It is released only when that queued call runs.
 */
using strange.extensions.command.impl;
using UnityEngine;
using System.Collections.Generic;

namespace Alsanor.Hex4 {

public class StartGame : Command {
	
	[Inject] public IRound round { set; get; }
    [Inject] public InitInputSignal initInput { set; get; }
	[Inject] public EnterReceivingInputSignal enterReceivingInput { set; get; }
	[Inject] public TrackSignal track { set; get; }
	[Inject] public IScore score { set; get; }
	[Inject] public ILevelList levelList { set; get; }
	[Inject] public ILevel levelConfig { set; get; }
	[Inject] public TrackFunnelSignal trackFunnel { set; get; }
	[Inject] public IUser user { set; get; }
	[Inject] public SaveUserSignal saveUser { set; get; }
	[Inject] public GameStartedSignal gameStarted { set; get; }
    [Inject] public AdvanceTutorialSignal advanceTutorial { set; get; }
    [Inject] public PassiveSkillModifyItemSignal passiveSkillModifyItem { set; get; }
    [Inject] public IPassiveSkillDataPerRound passiveSkillDataPerRound { get; set; }
    [Inject] public IBoard board { set; get; }
    [Inject] public IBoss boss { set; get; }
    [Inject] public IObjectives objectives { set; get; }
    [Inject] public UpdateGameUISignal updateGameUI { set; get; }
    [Inject] public PlayUIAnimationSignal playUIAnimationSignal { set; get; }
    [Inject] public InitUIAniScoreAndObjectivesSignal initUIAniScoreAndObjectives { set; get; }
    [Inject] public InitCompanionFlyHead initCompanionFlyHead { set; get; }
    [Inject] public IColors colors { set; get; }

    public override void Execute() {

        // Release happens only in StartTutorial, so without this Retain the command would be
        // released at the end of Execute, before the queued call fires.
        Retain(); //retain this command till we end it with release via delay //gets delayed trough loading of visuals

        var timedInQueue = 3.4f; //wait till dropper are done
		Loom.QueueOnMainThread(StartTutorial, timedInQueue); //delay the start of tutorial only when its not over already

        user.lastMatchAt = ThreadSafe.Time.EpochTime();
		saveUser.Dispatch(false);
		TrackStartOfRound ();
        InitUIAnimationObjective();

        enterReceivingInput.Dispatch();
		gameStarted.Dispatch();
        passiveSkillModifyItem.Dispatch();
        passiveSkillDataPerRound.UpdateBossAtStart(board, boss, objectives);
        playUIAnimationSignal.Dispatch(UIAnimationID.STAGE_FLY_ITEM);

        // If round is still in Init mode, InitInput only switches it to Running without advancing
        // the tutorial; the advance then comes from the queued StartTutorial.
        initInput.Dispatch();

        updateGameUI.Dispatch(); // initial
	}

    private void InitUIAnimationObjective() {

        var progressInfo = CalcProgressInfo();
        float deltaProgress = round.progress;

        initUIAniScoreAndObjectives.Dispatch(progressInfo, deltaProgress, score);

        initCompanionFlyHead.Dispatch(0);
    }

    /// <summary>
    /// A score-based level yields a single entry tagged "score"; otherwise there is one entry per
    /// type condition and one per color condition, and the list is empty if the level has neither.
    /// </summary>
    IList<ObjectiveProgress> CalcProgressInfo() {
        var objectiveProgressList = new List<ObjectiveProgress>();
        if (levelConfig.minScoreWinningCondition > 0) {
            ObjectiveProgress onlyScore = new ObjectiveProgress(score.amount, levelConfig.minScoreWinningCondition);
            onlyScore.objectives.Add("score");
            objectiveProgressList.Add(onlyScore);
        } else if (levelConfig.typeWinningConditions.Count > 0 || levelConfig.colorWinningConditions.Count > 0) {
            
            foreach (var condition in levelConfig.typeWinningConditions) {
                int vanish = objectives.GetTypeCount(condition.Key);
                // The type target adds the round's extra for that type: a base of 20 with an extra
                // of 5 gives 25.
                int winningCondtion = condition.Value + round.GetExtraWinningCondition( condition.Key );
                var progressSubObjective = new ObjectiveProgress(vanish, winningCondtion, condition.Key);
                objectiveProgressList.Add(progressSubObjective);
            }
            foreach (ColorWinningCondition condition in levelConfig.colorWinningConditions) {
                int vanish = objectives.GetColorCount(condition.colors);
                int winningCondtion = condition.amount;
                var progressSubObjective = new ObjectiveProgress(vanish, winningCondtion, condition.colors, colors);
                objectiveProgressList.Add(progressSubObjective);
            }
        }
        return objectiveProgressList;
    }


    void StartTutorial()
        {
		advanceTutorial.Dispatch();
        Release();
    }

	private void TrackStartOfRound() {
		track.Dispatch (TrackingCallId.StartOfRound);
		// Only zero-based indices 0 to 36 reach the funnel; index 0 gives level 1, id 100 and
		// "start of level 1", and index 36 gives id 3700.
		if (levelList.currentLevelIndex <= 36) {
			int levelNumber = levelList.currentLevelIndex + 1 ;
			int id = levelNumber* 100;
			string description = "start of level "+ levelNumber;
			trackFunnel.Dispatch (id, description);
		}
	}
}

} // namespace end.
