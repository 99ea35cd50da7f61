/*
 * Runs the level-complete screen. Refresh shows the panel, spawns a Spine character for the fight
 * avatar, and starts the fade-in and the coin count-up. SetStars and SetScore start the star
 * fly-in, shake and score count-up, all timed from the same three delay fields. Refresh reads
 * star_num, currentFightAvatar, coin and coinEx, so SetStars, the avatar and SetAward should be
 * set before it runs. Next and Retry share an _inTransition flag so each fires at most once per
 * showing, and Remove resets the clips and destroys the spawned character.
 */
using System.Collections.Generic;
using Alsanor.NumberUtils;

namespace Alsanor.Hex4
{
    using System.Collections;
    using UnityEngine;
    using Spine.Unity;
    using GAF.Core;

    public class VictoryView : WireableView, IObjectivesView, IVictoryView
    {
        public event System.Action onNext;
        public event System.Action onRetry;
        public event System.Action onQuit;
        public event System.Action onScreenShot;
        public event System.Action playVictorySound;
        public event System.Action<int> playStarAudio;
        public event System.Action onMiniQuit;

        /// <summary>
        /// DoAnimateStars uses these three delays, and SetScore sums them so the score count-up
        /// ends with the last star. With the defaults and 3 stars that is 0.8 + (0.2167 + 0.5) * 3
        /// ≈ 2.95 seconds.
        /// </summary>
        [SerializeField]
        public float timeBeforeStart = 0.8f;
        [SerializeField]
        private float timeBeforeShake = 0.216666666666f;
        [SerializeField]
        public float timeBeforeNextStar = 0.5f;

        /// <summary>
        /// The trigger name is hashed once here, so each star's SetTrigger call uses the id.
        /// </summary>
        private readonly int playAnimationId = Animator.StringToHash("Play");

        const string starFlightAnimation = "StarFlight";
        const string starOnAnimation = "StarOn";

        public CurveLabel title;
        public Animation[] starAnimations;
        public Animator shakeAnimator;
        public UILabel scoreLabel;
        public GameObject spark;

        public GAFMovieClip paishouMC;
        public GAFMovieClip piaodaiMC;
        public GAFMovieClip[] flyStars;

        public GameObject victorySumikkoContainer;
        SkeletonAnimation currentVictorySumikko;
        public float spine_delay_time = 1.5f;
        public float paishou_delay_time = 1.5f;

        public GameObject panelNode;

        [Header("Award")]
        public GameObject coinNode;
        public GameObject coinExNode;
        public GameObject energyNode;
        public UILabel coinLabel;
        public UILabel energyLabel;
        public UILabel totalCoinLabel;
        public UILabel totalEnergyLabel;
        public UILabel coinExLabel;
        public UILabel awardTitleLabel;
        public GameObject talkNode;
        public UISprite avatarBody;
        public UISprite avatarHandL;
        public UISprite avatarHandR;
        public int rollCoinStep = 2;

        /// <summary>
        /// SetStars sets this. InitVictorySumikko uses it to choose the "starN_all" and
        /// "starN_loop" Spine animations, PlaySumikkoAnimation shows the spark when it is above 2,
        /// and PlayPaishouAni plays only at 3 or more.
        /// </summary>
        int star_num = 0;
        /// <summary>
        /// SetAward sets these. RollCoin counts the labels up to them, and StopRollCoin jumps
        /// straight to them.
        /// </summary>
        int coin;
        int coinEx;

        [Header("Button")]
        public GameObject sharebutton;
        public GameObject closeBt;
        public GameObject retryBt;

        [Header("NextMark")]
        public UISprite nextCornerPic;
        public UILabel nextCornerDesc;
        public UISprite nextCornerProgress;
        public GameObject nextCornerNode;
        public UISprite nextAvatarPic;
        public UILabel nextAvatarDesc;
        public GameObject nextAvatarNode;

        [Header("HappinessScore")]
        public UILabel happinessScoreLabel;
        public Transform scoreBoardTrans;

        /// <summary>
        /// OnNext and OnRetry set this, and only ShowPanel clears it, so a second Next or Retry is
        /// ignored until the panel is shown again.
        /// </summary>
        [Header("传送带进入关卡")]
        bool _inTransition = false;

        public GameObject normalLabelNode;
        public GameObject recommendLabelNode;
        public GameObject tutorialLabelNode;

        public GameObject touchPanel;
        public GameObject toysScoreUp;

        private TweenAlpha taPanel;
        private TweenPosition tpNextCorner;

        /// <summary>
        /// The panel stays hidden until ShowPanel. The next-corner tween is cached here for
        /// SetNextCorner.
        /// </summary>
        private void Awake()
        {
            panelNode.SetActive(false);
            this.tpNextCorner = this.nextCornerNode.GetComponent<TweenPosition>();
        }

        public string objectivesDescriptionText { private get; set; }
        public IList<ObjectiveProgress> progress { private get; set; }
        public string titleText { private get; set; }
        public string awardTitleText { private get; set; }


        public GameObject themeScoreUp;
        
        /// <summary>
        ///当前过关的角色id
        /// </summary>
        public int currentFightAvatar { get; set; }
        /// <summary>
        /// RollCoin is started by name so that StopRollCoin can stop it with StopCoroutine(string),
        /// which in Unity stops only coroutines started by name.
        /// </summary>
        public override void Refresh()
        {
            base.gameObject.SetActive(true);
            UnlockUI();
         
            InitVictorySumikko();

            StartCoroutine(ShowPanel());
            StartCoroutine("RollCoin");
        }

        private void InitVictorySumikko()
        {
            // The id is rounded down to a multiple of 1000, e.g. 2035 → 2000, which picks the
            // prefab "clear_2000".
            int tmpAvatarId = (currentFightAvatar/1000) * 1000;
            currentVictorySumikko = AddVictoryAvatar(tmpAvatarId);
            // The "_all" animation plays once, and the loop is queued with the first animation's
            // end time as its delay. TimeScale 0 holds both until PlaySumikkoAnimation sets it to
            // 1.
            float tmpTime = currentVictorySumikko.state.SetAnimation(0, "star" + star_num + "_all", false).EndTime;
            currentVictorySumikko.state.AddAnimation(0, "star" + star_num + "_loop", true, tmpTime);
            currentVictorySumikko.state.TimeScale = 0;
        }

        SkeletonAnimation AddVictoryAvatar(int avatarType)
        {        
            int index = (avatarType / 1000) - 1;
            if (index < 0) {
                index = 0;
            }
            string confikey = "Prefabs/UI/NGUI/VictoryScreen/clear_" + avatarType;
            GameObject avatarObj = Resources.Load(confikey) as GameObject;
            var avatar = GameObject.Instantiate(avatarObj);
            // SetParent keeps the world transform by default, which would change the local values.
            // So the prefab's own local position and scale are saved here and restored after the
            // parent changes.
            var originPos = avatar.transform.localPosition;
            var scale = avatar.transform.localScale;
            avatar.transform.SetParent(victorySumikkoContainer.transform);
            avatar.transform.localScale = scale;
            avatar.transform.localPosition = originPos;
            avatar.gameObject.SetActive(true);
            return avatar.GetComponent<SkeletonAnimation>();
        }

        IEnumerator ShowPanel()
        {
            // The transition flag is cleared on every showing, so Next and Retry work again.
            _inTransition = false;
            title.SetText(titleText);
            if(taPanel == null)
            {
                taPanel = panelNode.gameObject.GetComponent<TweenAlpha>();
            }
            panelNode.SetActive(true);
            shakeAnimator.Play("Idle");
            taPanel.ResetToBeginning();
            taPanel.Play();
            // After 0.2 s both coroutines start together, and each waits its own delay (1.5 s by
            // default) before acting.
            yield return new WaitForSeconds(0.2f);
            StartCoroutine(PlayPaishouAni());
            StartCoroutine(PlaySumikkoAnimation());
        }


        /// <summary>
        /// The clips go back to frame 1 and the spawned characters are destroyed, so the next
        /// Refresh adds exactly one.
        /// </summary>
        public override void Remove()
        {
            panelNode.gameObject.SetActive(false);
            paishouMC.gotoAndStop(1);
            paishouMC.gameObject.SetActive(false);
            piaodaiMC.gotoAndStop(1);
            piaodaiMC.gameObject.SetActive(false);
            if (currentVictorySumikko != null) {
                currentVictorySumikko.gameObject.SetActive(false);
                currentVictorySumikko = null;
            }
            NGUITools.DestroyChildren(victorySumikkoContainer.transform);
            spark.gameObject.SetActive(false);

            ClearStars();
            HideNextGoal();
            base.Remove();
        }

        private void Start()
        {
            HideNextGoal();
        }

        private void HideNextGoal()
        {
            nextCornerNode.SetActive(false);
            nextAvatarNode.SetActive(false);
        }

        IEnumerator PlaySumikkoAnimation()
        {
            yield return new WaitForSeconds(spine_delay_time);
            int index = star_num - 1;
            if (index < 0) {
                index = 0;
            }
            // The spark appears only with 3 stars or more.
            if (star_num > 2) {
                spark.gameObject.SetActive(true);
            }
            if (currentVictorySumikko != null) {
                // This unfreezes the Spine track that InitVictorySumikko paused.
                currentVictorySumikko.state.TimeScale = 1;
            }
        }

        IEnumerator PlayPaishouAni()
        {
            yield return new WaitForSeconds(paishou_delay_time);
            // The clap and ribbon clips play only with 3 or more stars. Otherwise the coroutine
            // ends here.
            if (star_num < 3) {
                yield break;
            }

            paishouMC.gameObject.SetActive(true);
            piaodaiMC.gameObject.SetActive(true);
            yield return new WaitForEndOfFrame();
            paishouMC.gotoAndPlay(1);
            piaodaiMC.gotoAndPlay(1);
        }

        /// <summary>
        /// Close and Retry are hidden only when currLevel + 1 equals maxLevel and maxLevel is in
        /// checkList. For example, maxLevel 10, currLevel 9 and checkList {10} hides them, while
        /// currLevel 8 shows them. checkList is read only in that first case.
        /// </summary>
        public void SetLevelNum(int maxLevel, int currLevel, List<int> checkList)
        {
            if (maxLevel == currLevel + 1)
            {
                if (checkList.Contains(maxLevel))
                {
                    closeBt.SetActive(false);
                    retryBt.SetActive(false);
                }
                else
                {
                    closeBt.SetActive(true);
                    retryBt.SetActive(true);
                }
            }
            else
            {
                closeBt.SetActive(true);
                retryBt.SetActive(true);
            }
        }

        /**************************奖励*************************************************/

        public void OnNext()
        {
            // Nothing happens while a transition is running or when nobody listens. If
            // LockUI(0.4f) returns false, _inTransition stays false, so a later tap can still go
            // through.
            if (!_inTransition && this.onNext != null)
            {
                if (!LockUI(0.4f))
                {
                    return;
                }
                _inTransition = true;
                StartCoroutine(DelayInvoke(this.onNext, 0f));
            }
        }

        /// <summary>
        /// The coin labels start at "0" for RollCoin to count up, while energy is shown at once.
        /// With extra coins, the recommend label shows when avatarID is nonzero and the tutorial
        /// label when it is 0. The talk bubble with the avatar sprites shows only when there are no
        /// extra coins and avatarID is nonzero.
        /// </summary>
        public void SetAward(int coin, int coinEx, int energy, int avatarID)
        {
            this.normalLabelNode.SetActive(energy > 0);
            this.coinExNode.SetActive(true);
            this.coin = coin;
            this.coinEx = coinEx;
            this.coinExLabel.text = "0";
            this.coinLabel.text = "0";
            this.totalCoinLabel.text = "0";
            this.energyLabel.text =string.Empty + energy;
            this.totalEnergyLabel.text = string.Empty + energy;
            this.recommendLabelNode.SetActive(coinEx != 0 && avatarID != 0);
            this.tutorialLabelNode.SetActive(coinEx != 0 && avatarID == 0);
            if (coinEx == 0 && avatarID != 0) 
            {
                this.talkNode.SetActive(true);
                this.avatarBody.spriteName = "victory_" + avatarID;
                this.avatarHandL.spriteName = "victory_hand_" + avatarID;
                this.avatarHandR.spriteName = "victory_hand_" + avatarID;
            }
            else
            {
                this.talkNode.SetActive(false);
            }
        }

        /// <summary>
        /// Base coins count up first, then extra coins, by rollCoinStep per frame, and the total
        /// tracks their sum. For example, coin 5 with step 2 shows 2, 4, 5. A zero amount skips its
        /// loop. touchPanel is active only while the count runs.
        /// </summary>
        private IEnumerator RollCoin()
        {
            touchPanel.SetActive(true);
            int currCoin = 0;
            while (currCoin < this.coin)
            {
                currCoin = System.Math.Min(this.coin, currCoin + this.rollCoinStep);
                this.coinLabel.text = currCoin.ToString();
                this.totalCoinLabel.text = currCoin.ToString();
                yield return new WaitForEndOfFrame();
            }
            yield return new WaitForEndOfFrame();
            currCoin = 0;
            while (currCoin < this.coinEx)
            {
                currCoin = System.Math.Min(this.coinEx, currCoin + this.rollCoinStep);
                this.coinExLabel.text = currCoin.ToString();
                this.totalCoinLabel.text = (this.coin + currCoin).ToString();
                yield return new WaitForEndOfFrame();
            }
            touchPanel.SetActive(false);
        }

        /// <summary>
        /// The touch panel is hidden, the named coroutine is stopped, and the labels jump to their
        /// final values, e.g. coin 40 and coinEx 10 give a total of 50.
        /// </summary>
        public void StopRollCoin()
        {
            touchPanel.SetActive(false);
            this.StopCoroutine("RollCoin");
            this.coinLabel.text = this.coin.ToString();
            this.coinExLabel.text = this.coinEx.ToString();
            this.totalCoinLabel.text = (this.coinEx + this.coin).ToString();
        }

        public void OnRetry()
        {
            if (!_inTransition && this.onRetry != null)
            {
                if (!LockUI(0.4f))
                {
                    return;
                }
                _inTransition = true;
                StartCoroutine(DelayInvoke(this.onRetry, 0f));
            }
        }

        /// <summary>
        /// Unlike Next and Retry, this and OnClose do not check _inTransition, so only LockUI
        /// limits repeats.
        /// </summary>
        public void OnScreenShot()
        {
            if (this.onScreenShot != null)
            {
                if (!LockUI(0.4f))
                {
                    return;
                }
                StartCoroutine(DelayInvoke(this.onScreenShot, 0f));
            }
        }

        public void OnClose()
        {
            if (this.onQuit != null)
            {
                if (!LockUI(0.4f))
                {
                    return;
                }
                StartCoroutine(DelayInvoke(this.onQuit, 0f));
            }
        }

        /// <summary>
        /// star_num is stored before the animation starts, so a later Refresh picks the matching
        /// Spine animation.
        /// </summary>
        public void SetStars(int value, bool animate)
        {
            this.playVictorySound();
            this.star_num = value;
            StartCoroutine(DoAnimateStars(value));
        }

        IEnumerator DoAnimateStars(int value)
        {
            // Only the clip for the final count plays, e.g. value 3 uses flyStars[2]. With value 0
            // the index is -1 and nothing runs.
            int index = value - 1;

            if (index >= 0)
            {
                GAFMovieClip mc = this.flyStars[index];
                NGUITools.SetActive(mc.gameObject, true);
                mc.gotoAndStop(1);
                yield return new WaitForSeconds(this.timeBeforeStart);
                mc.play();
                // StarReplay is added on each call, and ClearStars removes it.
                mc.on_stop_play += StarReplay;

                // There is one shake and one audio call per star, with star indices 0 to value -
                // 1.
                for (int i = 0; i < value; i++)
                {
                    yield return new WaitForSeconds(timeBeforeShake);
                    this.shakeAnimator.SetTrigger(playAnimationId);

                    this.playStarAudio(i);
                    yield return new WaitForSeconds(this.timeBeforeNextStar);
                }
            }
        }

        void ClearStars()
        {
            for (int i = 0; i < flyStars.Length; ++i)
            {
                NGUITools.SetActive(flyStars[i].gameObject, false);
                var mc = flyStars[i];
                mc.gotoAndStop(0);
                mc.on_stop_play -= StarReplay;
            }
        }

        void StarReplay(GAFInternal.Core.IGAFMovieClip mc)
        {
            // The clip restarts from frame 41 each time it stops, so it keeps playing from there.
            mc.gotoAndPlay(41);
        }

        public void SetHappinessScore(int happinessScore, string thousandsSeparator)
        {
            happinessScoreLabel.text = happinessScore.FormatWithThousandsSeparator(thousandsSeparator);
        }

        /// <summary>
        /// prefixText is replaced with an empty string before either path uses it.
        /// </summary>
        public void SetScore(int value, string prefixText, string thousandsSeparator, bool animate, int stars)
        {
            prefixText = string.Empty;
            if(animate)
            {
                float totalTime = this.timeBeforeStart + (this.timeBeforeShake + this.timeBeforeNextStar) * stars ;
                StartCoroutine(DoAnimateScore(value, prefixText, thousandsSeparator, totalTime));
            }
            else
            {
                SetScore(value, prefixText, thousandsSeparator);
            }
        }

        IEnumerator DoAnimateScore(int target, string prefixText, string thousandsSeparator, float totalTime)
        {
            float startTime = Time.time;
            int score = 0;

            while(score < target)
            {
                // The score grows linearly with elapsed time. For example, target 1000 with
                // totalTime 2.95 shows 500 after about 1.475 s. Min caps it at the target, which
                // ends the loop.
                score = System.Math.Min(target, (int)(target * (Time.time - startTime) / totalTime)) ;
                SetScore(score, prefixText, thousandsSeparator);
                yield return new WaitForEndOfFrame();
            }
        }

        void SetScore(int value, string prefixText, string thousandsSeparator)
        {
            scoreLabel.text = value.FormatWithThousandsSeparator(thousandsSeparator).FormatToBetterNumber();
            Vector3 pos = scoreBoardTrans.localPosition;
            pos.x = 0;
            int halfWidth = scoreLabel.width/2;
            // The board goes to -(width / 2) - 80 and only moves further left. Width 200 gives
            // -180, and a later width of 100 gives -130, which is ignored.
            pos.x = -halfWidth - 80;
            if (pos.x < scoreBoardTrans.localPosition.x)
            {
                scoreBoardTrans.localPosition = pos;
            }
        }

        /// <summary>
        /// These interface members do nothing in this view.
        /// </summary>
        public void SetRefillBadge(bool visible) { }
        public void SetShareButton(bool visible) { }
        public void SetStr(string title, string desc) {}
        public void InitIcons(IList<ObjectiveProgress> progress) { }
        public void SetMiniLevelsProgress(List<int> states) { }
        /// <summary>
        /// progress is used as the sprite's fill amount, which runs from 0 to 1. The slide-in tween
        /// restarts on every call.
        /// </summary>
        public void SetNextCorner(string pic, string desc, float progress)
        {
            nextCornerPic.spriteName = pic;
            nextCornerDesc.text = desc;
            nextCornerProgress.fillAmount = progress;
            nextCornerNode.SetActive(true);

            tpNextCorner.ResetToBeginning();
            tpNextCorner.Play();
        }
        public void SetNextAvatar(string pic, string desc)
        {
            nextAvatarPic.spriteName = pic;
            nextAvatarDesc.text = desc;
            nextAvatarNode.SetActive (true);
        }
        /// <summary>
        /// This removes the GAF movies registered for this object.
        /// </summary>
        void OnDestroy()
        {
            ResourcesReloadManager.RemoveAllGafMovies(gameObject);
        }

        /// <summary>
        /// Each of the two score-up badges follows its flag on activity.
        /// </summary>
        public void SetActivity(IActivityConfig activity)
        {
            this.toysScoreUp.SetActive (activity.toysScoreUp);
            this.themeScoreUp.SetActive(activity.themeScoreUp);
        }
    }
}
