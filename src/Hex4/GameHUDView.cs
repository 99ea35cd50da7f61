/*
 * NGUI view for the in-game HUD: the moves counter with its low-moves warning, score and objective
 * icons, star progress, hint and cascade messages, the bonus-item badge, the out-of-moves
 * animations and the pause button. Show and hide run through Animator triggers. Refresh resets the
 * stored score and schedules the Show trigger after delayPlayDropTime. Init stores the star
 * thresholds and must run before RefreshStars, which walks that list. User input leaves through
 * three events: onPause, onNewStarActivate and onApplicationQuit.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Alsanor.Hex4 {

  public class GameHUDView : WireableView, IObjectivesView, IGameHUDView {
    protected const string ANIMATION_STATE_TRIGGER_HIDE = "Hide";
    protected const string ANIMATION_STATE_TRIGGER_SHOW = "Show";

    public UILabel movesAmountLabel;
    public UILabel movesLabel;
    public GameObject outOfMovesWarn;
    public ObjectiveCollectionView_New objectiveIconsContainer;
    public ScoreView scoreView;

    public UILabel hintMessageLabel;
    public UILabel cascadeMessageLabel;

    public UISprite bonusIcon;
    public UISprite bonusRare;
    public UILabel bonusLabel;

    public Animation moveShakeAnimation;
    public Animation miniMoveAnimation;
    public UILabel animationLabel; 
    public GameObject pauseButton;

    /// <summary>
    /// Highest star count already announced. Init resets it so each game announces every star once.
    /// </summary>
    private int lastStarNum = 0;

    /// <summary>
    /// Star score thresholds from Init, checked in list order by RefreshStars.
    /// </summary>
    private IList<int> levelScores;

    public float delayPlayDropTime;

    public Animator gameHudAnimator;

    /// <summary>
    /// Last score passed to RefreshScoreAndObjectives, used only for star checks. Refresh sets it
    /// back to 0.
    /// </summary>
    private int currScore = 0;

    public event Action onPause;

    public event Action<int> onNewStarActivate;

    public event Action onApplicationQuit;

    public string movesText {
      private get;
      set;
    }

    public string movesText_s {
      private get;
      set;
    }

    public int movesLeftWarn {
      private get;
      set;
    }

    /// <summary>
    /// Written by the mediator just before RefreshScoreAndObjectives hands it to the objective
    /// icons.
    /// </summary>
    public IList<ObjectiveProgress> progress {
      private get;
      set;
    }

    protected void Awake() {
      NGUITools.SetActive(outOfMovesWarn, false);
    }

    /// <summary>
    /// Every enable puts the HUD at world position (0, 800, 0).
    /// </summary>
    private void OnEnable() {
      transform.position = new Vector3(0, 800, 0);
    }

    void Update() {
      // Fires only on Android, while the pause button is active, with Escape held down, and when
      // LockUI(0.5f) returns true.
      if (pauseButton.activeInHierarchy && Application.platform == RuntimePlatform.Android && Input.GetKey(KeyCode.Escape) && LockUI(0.5f)) {
        onApplicationQuit();
      }
    }

    /// <summary>
    /// Both triggers are cleared before the delayed Show so that a trigger set earlier and not yet
    /// consumed cannot fire after the HUD comes back.
    /// </summary>
    public override void Refresh() {
      currScore = 0;
      pauseButton.SetActive(true);
      NGUITools.SetActive(this.gameObject, true);
      UnlockUI();
      gameHudAnimator.ResetTrigger(ANIMATION_STATE_TRIGGER_HIDE);
      gameHudAnimator.ResetTrigger(ANIMATION_STATE_TRIGGER_SHOW);
      StartCoroutine(DelayPlayShowAnimation());
    }

    public override void Remove() {
      gameHudAnimator.SetTrigger(ANIMATION_STATE_TRIGGER_HIDE);
    }

    private IEnumerator DelayPlayShowAnimation() {
      yield return new WaitForSeconds(delayPlayDropTime);
      gameHudAnimator.SetTrigger(ANIMATION_STATE_TRIGGER_SHOW);
    }

    public void Init(IList<int> starPosition, string thousandsSeparator) {
      scoreView.Init(starPosition, thousandsSeparator);
      this.levelScores = starPosition;
      lastStarNum = 0;
      hintMessageLabel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Updates made while the HUD is inactive in the hierarchy are dropped. The plural label is
    /// used only above 1: 2 uses movesText_s, while 1, 0 and negative values use movesText.
    /// </summary>
    public void RefreshMoves(string moves, bool warning, int amount) {
      if(this.gameObject.activeInHierarchy) {
        movesAmountLabel.text = moves;
        if(amount > 1)
          movesLabel.text = movesText_s;
        else
          movesLabel.text = movesText;
        NGUITools.SetActive(outOfMovesWarn, warning);
      }

    }

    public void RefreshScoreAndObjectives(int score, bool animated) {
      currScore = score;
      scoreView.SetScore(score);
      objectiveIconsContainer.InitIcons(progress, animated);
    }

    /// <summary>
    /// Counts thresholds met in list order, and announces a star only when the running count passes
    /// lastStarNum. For example, with thresholds [1000, 2000, 3000], lastStarNum 1 and a score of
    /// 2500, star 2 is announced and star 3 is not. A jump past several thresholds announces each
    /// new star in turn.
    /// </summary>
    public void RefreshStars() {
      int starNum = 0;
      for(int i = 0; i < levelScores.Count; i++) {
        int starScore = levelScores[i];
        if(currScore >= starScore) {
          starNum++;
          if (starNum > lastStarNum) {
            lastStarNum = starNum;
            onNewStarActivate(starNum);
            scoreView.PlayStarAnimation(starNum);
          }
        }
      }
    }

    /// <summary>
    /// A successful LockUI(0.8f) is required. The animator is paused for half a second around the
    /// pause dispatch, but only when something is subscribed to onPause.
    /// </summary>
    public void OnPause() {
      if(!LockUI(0.8f)) {
        return;
      }
      if(onPause != null) {
        StartCoroutine(DelayEnableGameHudAniamtor());
        onPause();
      }
    }

    private IEnumerator DelayEnableGameHudAniamtor() {
      gameHudAnimator.enabled = false;
      yield return new WaitForSeconds(0.5f);
      gameHudAnimator.enabled = true;
    }

    /// <summary>
    /// Types other than Cascade and Hint show nothing.
    /// </summary>
    public void ShowHintMessage(string text, HintMessageType type) {
      if(type == HintMessageType.Cascade)
        ShowCascadeMessage(text);
      else if(type == HintMessageType.Hint)
        ShowCompanionMessage(text);
    }

    private void ShowCompanionMessage(string text) {
      hintMessageLabel.text = text;
      hintMessageLabel.gameObject.SetActive(true);
      hintMessageLabel.GetComponent<Animation>().Play();
    }

    private void ShowCascadeMessage(string text) {
      cascadeMessageLabel.text = text;
      cascadeMessageLabel.gameObject.SetActive(true);
      cascadeMessageLabel.GetComponent<Animation>().Play();
    }

    /// <summary>
    /// Rare 0 hides the badge container, the parent of bonusLabel. Rare 3 uses "rare_s", anything
    /// above 3 uses "rare_g", and other values such as 1 or 2 use "rare_n". The icon is offset by
    /// half the label width minus 10, so a 120-wide label puts it at x 50.
    /// </summary>
    public void SetBonusItem(string iconName, string itemName, int rare) {
      if(rare == 0) {
        bonusLabel.transform.parent.gameObject.SetActive(false);
      } else {
        bonusLabel.transform.parent.gameObject.SetActive(true);
        bonusIcon.spriteName = iconName;
        bonusLabel.text = itemName;
        if(rare == 3) {
          bonusRare.spriteName = "rare_s";
        } else if(rare > 3) {
          bonusRare.spriteName = "rare_g";
        } else {
          bonusRare.spriteName = "rare_n";
        }
        bonusIcon.transform.parent.localPosition = new Vector3(bonusLabel.width / 2 - 10, 0);
      }
    }


    /// <summary>
    /// Both clips are set to speed 1 and rewound to time 0 before playing, so a repeat call
    /// restarts them from the beginning. StopSameLayer stops other clips on the same layer.
    /// </summary>
    public void PlayOutMoveAniamtion(int leftMoves) {
      animationLabel.text = leftMoves.ToString();
      moveShakeAnimation["StageMovesOut_1"].speed = 1;
      moveShakeAnimation["StageMovesOut_1"].time = 0;
      moveShakeAnimation.Play("StageMovesOut_1", PlayMode.StopSameLayer);
      miniMoveAnimation["StageMovesOut"].speed = 1;
      miniMoveAnimation["StageMovesOut"].time = 0;
      miniMoveAnimation.Play("StageMovesOut", PlayMode.StopSameLayer);
    }

    public void HidePause() {
      pauseButton.SetActive(false);
    }
  }
}
