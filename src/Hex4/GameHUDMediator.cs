/*
 * Connects the in-game HUD view to gameplay signals and turns them into view updates: moves,
 * score, objectives, hints, the start of a game, the out-of-moves animation, the last hurrah and
 * the end of each turn. It also sends view events back out: a pause request becomes pauseGame plus
 * a UI flow event, and a newly reached star becomes a UI animation signal. Star thresholds reach
 * the view once, in OnStartGame. After that, every score update stores the score in the view, but
 * stars are only re-evaluated when TurnEndSignal calls RefreshStars. WireUp and TearDown subscribe
 * and unsubscribe the same set of handlers.
 */
using System.Collections.Generic;

namespace Alsanor.Hex4 {

  public class GameHUDMediator : ManagedMediator<IGameHUDView> {
    [Inject]
    public ISettings settings {
      get;
      set;
    }

    [Inject]
    public PauseGameSignal pauseGame {
      get;
      set;
    }

    [Inject]
    public ILevelList levelList {
      get;
      set;
    }

    [Inject]
    public MovesUpdatedSignal movesUpdated {
      get;
      set;
    }

    [Inject]
    public ScoreAndObjectivesUpdatedSignal scoreAndObjectivesUpdated {
      get;
      set;
    }

    [Inject]
    public InitScoreAndObjectivesSignal initScoreAndObjectives {
      get;
      set;
    }

    [Inject]
    public StartGameSignal startGameSignal {
      get;
      set;
    }

    [Inject]
    public ShowHintMessageSignal showHintMessageSignal {
      get;
      set;
    }

    [Inject]
    public IPassiveSkillDataPerRound passiveSkillData {
      get;
      set;
    }

    [Inject]
    public PlayOutMovesSignal playMovesAnimation {
      get;
      set;
    }

    [Inject]
    public PlayUIAnimationSignal playUIAnimationSignal {
      get;
      set;
    }

    [Inject]
    public StartLastHurrahSignal startLastHurrah {
      get;
      set;
    }

    [Inject]
    public TurnEndSignal turnEndSignal {
      get;
      set;
    }

    /// <summary>
    /// Every listener added here has a matching removal in TearDown. A handler added here without a
    /// removal there would stay attached to the signal after this mediator is torn down.
    /// </summary>
    protected override void WireUp() {
      movesUpdated.AddListener(OnMovesUpdated);
      scoreAndObjectivesUpdated.AddListener(OnScoreAndObjectivesUpdated);
      initScoreAndObjectives.AddListener(OnInitScoreAndObjectives);
      startGameSignal.AddListener(OnStartGame);
      showHintMessageSignal.AddListener(OnShowHintMessage);
      playMovesAnimation.AddListener(OnPlayOutMoveAnimation);
      view.onPause += OnPause;
      view.onNewStarActivate += OnNewStarActivate;
      view.onApplicationQuit += OnApplicationQuit;
      startLastHurrah.AddListener(OnStartLastHurrah);
      turnEndSignal.AddListener(RefreshStars);
      base.WireUp();
    }

    protected override void TearDown() {
      movesUpdated.RemoveListener(OnMovesUpdated);
      scoreAndObjectivesUpdated.RemoveListener(OnScoreAndObjectivesUpdated);
      initScoreAndObjectives.RemoveListener(OnInitScoreAndObjectives);
      startGameSignal.RemoveListener(OnStartGame);
      showHintMessageSignal.RemoveListener(OnShowHintMessage);
      playMovesAnimation.RemoveListener(OnPlayOutMoveAnimation);
      startLastHurrah.RemoveListener(OnStartLastHurrah);
      turnEndSignal.RemoveListener(RefreshStars);
      view.onPause -= OnPause;
      view.onNewStarActivate -= OnNewStarActivate;
      view.onApplicationQuit -= OnApplicationQuit;
      base.TearDown();
    }

    /// <summary>
    /// Hiding only fires the view's Hide animator trigger through Remove. The HUD object itself
    /// stays active.
    /// </summary>
    protected override void OnHide() {
      view.Remove();
    }

    /// <summary>
    /// On Android the back key reaches this handler through view.onApplicationQuit. It opens the
    /// pause flow only when uiFlow.screenStack equals the string "Game|GameHUD".
    /// </summary>
    private void OnApplicationQuit() {
      if(uiFlow.screenStack.Equals("Game|GameHUD")) {
        OnPause();
      }
    }

    private void OnShowHintMessage(string text, HintMessageType type) {
      view.ShowHintMessage(text, type);
    }

    /// <summary>
    /// Loads the singular and plural move labels that the view chooses between in RefreshMoves.
    /// With no bonus item, rare 0 is passed, and SetBonusItem hides the badge for that value.
    /// view.Refresh then resets the stored score and replays the show animation.
    /// </summary>
    public override void RefreshView() {
      view.movesText = localizationService.GetText("ui_gamehud_move");
      view.movesText_s = localizationService.GetText("ui_gamehud_move_s");
      if(passiveSkillData.bonusItem != null) {
        view.SetBonusItem(passiveSkillData.bonusItem.item_icon, passiveSkillData.bonusItem.item_name, passiveSkillData.bonusItem.rare);
      } else {
        view.SetBonusItem(string.Empty, string.Empty, 0);
      }
      view.Refresh();
    }

    /// <summary>
    /// Star thresholds come from the level only when it defines at least three of them. Otherwise
    /// the defaults 1000/2000/3000 are used. For example, a level with thresholds [500, 1500] gets
    /// the defaults. The localized thousands separator is passed on for score formatting.
    /// </summary>
    private void OnStartGame() {
      string separators = localizationService.GetText("thousands_separator");
      ILevel level = levelList.level;
      IList<int> starPositions;
      if(level.starThresholds != null && level.starThresholds.Count >= 3) {
        IList<int> starThresholds = level.starThresholds;
        starPositions = starThresholds;
      } else {
        starPositions = new int[] {
          1000,
          2000,
          3000
        };
      }
      view.Init(starPositions, separators);
    }

    /// <summary>
    /// The click sound plays first, then the game is paused, then the UI flow gets
    /// "&lt;screenId&gt;!Pause" to open the pause screen.
    /// </summary>
    private void OnPause() {
      audioService.Play(AudioId.NeutralButton);
      pauseGame.Dispatch();
      managedViewEvent.Dispatch(_screenId + "!Pause");
    }

    /// <summary>
    /// The star count is cast directly to UIAnimationID, so star 2 plays the enum member whose
    /// underlying value is 2.
    /// </summary>
    private void OnNewStarActivate(int starNum) {
      UIAnimationID animID = (UIAnimationID)starNum;
      playUIAnimationSignal.Dispatch(animID);
    }

    /// <summary>
    /// A negative count is shown as "-" and never warns. The warning covers 0 through
    /// settings.movesLeftWarning inclusive; with a setting of 5, values 0 to 5 warn and 6 does not.
    /// The raw count goes along so the view can pick the singular or plural label.
    /// </summary>
    private void OnMovesUpdated(int movesLeft) {
      string movesLabelText = movesLeft >= 0 ? movesLeft.ToString() : "-";
      bool isWarningTime = movesLeft <= settings.movesLeftWarning && movesLeft >= 0;
      view.RefreshMoves(movesLabelText, isWarningTime, movesLeft);
    }

    /// <summary>
    /// Live updates animate the objective icons; the completion percentage is not used.
    /// </summary>
    private void OnScoreAndObjectivesUpdated(IList<ObjectiveProgress> progress, float completionPercentage, IScore score) {
      ScoreAndObjectivesUpdated(progress, score, true);
    }

    /// <summary>
    /// Initial values are shown without animation.
    /// </summary>
    private void OnInitScoreAndObjectives(IList<ObjectiveProgress> progress, float completionPercentage, IScore score) {
      ScoreAndObjectivesUpdated(progress, score, false);
    }

    /// <summary>
    /// Fills in each objective's displayText in place as target minus collected, left blank once
    /// nothing remains. For example, target 10 with 7 collected shows "3", and 12 collected shows
    /// "". view.progress must be set before RefreshScoreAndObjectives, because that call reads it.
    /// The raw score passes through passiveSkillData.GetRTScore before display.
    /// </summary>
    private void ScoreAndObjectivesUpdated(IList<ObjectiveProgress> progress, IScore score, bool animated) {
      foreach(ObjectiveProgress objective in progress) {
        int left_num = objective.target - objective.collected;
        objective.displayText = (left_num <= 0) ? string.Empty : left_num.ToString();
      }
      view.progress = progress;
      int currentScore = passiveSkillData.GetRTScore(score.amount);
      view.RefreshScoreAndObjectives(currentScore, animated);
    }

    private void RefreshStars() {
      view.RefreshStars();
    }

    public void OnPlayOutMoveAnimation(int leftMoves) {
      view.PlayOutMoveAniamtion(leftMoves);
    }

    /// <summary>
    /// Hiding the pause button during the last hurrah also turns off the Android back-key pause,
    /// since the view checks that button's active state.
    /// </summary>
    private void OnStartLastHurrah() {
      view.HidePause();
    }
  }
}
