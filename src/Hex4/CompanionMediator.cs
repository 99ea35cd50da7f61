using System.Collections.Generic;
using Entitas;
using Alsanor.Hex4;

namespace Alsanor.Hex4
{
    public class CompanionMediator : OrientatedMediator<ICompanionView>
    {
        private bool _energyFull;
        private bool _tutorialActive;
        private bool _companionPrechargeGotAdded;
        private bool _canUseSkill;

        private bool _isAcceptInput = true;

        [Inject]
        public ICompanion companion { get; set; }

        [Inject]
        public UpdateGameUISignal updateGameUI { get; set; }

        [Inject]
        public StartGameSignal startGameSignal { get; set; }

        [Inject]
        public GameEndedSignal gameEnded { get; set; }

        [Inject]
        public IGamePhases phases { get; set; }

        [Inject]
        public MarkCompanionTargetsSignal markCompanionTargets { get; set; }

        [Inject]
        public ResetCompanionTargetsSignal resetCompanionTargets { get; set; }

        [Inject]
        public ShowTutorialStepSignal showTutorialStep { get; set; }

        [Inject]
        public SetCompanionCharacterStateSignal setCompanionCharacterStateSignal { get; set; }

        [Inject]
        public ShowCompanionCharacterSignal showCharacterSignal { set; get; }

        [Inject]
        public HideTutorialSignal hideTutorial { get; set; }

        [Inject]
        public ILocalizationService localizationService { get; set; }

        [Inject]
        public IColors colors { get; set; }

        [Inject]
        public ResetHintSignal resetHint { get; set; }

        [Inject]
        public PrepareHintSignal prepareHint { get; set; }

        [Inject]
        public ITutorial tutorial { get; set; }

        [Inject]
        public AdvanceTutorialSignal advanceTutorial { get; set; }

        [Inject]
        public IRoundStats roundStats { get; set; }

        [Inject]
        public ISettings settings { get; set; }

        [Inject]
        public IObjectives objectives { get; set; }

        [Inject]
        public ILevel level { get; set; }

        [Inject]
        public IBoard board { get; set; }

        [Inject]
        public IPassiveSkillDataPerRound_Game passiveSkillDataPerRound_Game { get; set; }

        [Inject]
        public ISkillDic skillDic { get; set; }

        [Inject]
        public SetBackgroundColorSignal setBackgroundColor { get; set; }

        [Inject]
        public ILevelList levelList { get; set; }

        [Inject]
        public IAudioService audioService { get; set; }

        [Inject]
        public HandleWinSignal handleWinGame { get; set; }

        [Inject]
        public ActivateCompanionSignal activateCompanion { get; set; }

        [Inject]
        public MissionDoneSignal missionDone { get; set; }
        
        [Inject]
        public ICurrentMove move { get; set; }

        [Inject]
        public ComboSignal comboSignal { get; set; }
        
        [Inject]
        public PlayUIAnimationSignal playUIAnimationSignal { get; set; }

        [Inject]
        public CompanionSkilltInputSignal companionSkillInputSignal { get; set; }

        [Inject]
        public TutorialGemSwapSignal tutorialGemSwapSignal { get; set; }

        [Inject]
        public SetSelectionSignal setSelection { get; set; }

        [Inject]
        public TrackFunnelSignal trackFunnel { get; set; }

        [Inject]
        public IItemHelper itemHelper { get; set; }

        public CompanionMediator()
        {

        }

        public override void OnRegister()
        {
            updateGameUI.AddListener(OnUIUpdate);
            showTutorialStep.AddListener(OnShowTutorialStep);
            hideTutorial.AddListener(OnHideTutorial);
            startGameSignal.AddListener(OnRoundStart);
            gameEnded.AddListener(OnGameEnded);
            comboSignal.AddListener(OnCombo);
            companionSkillInputSignal.AddListener(OnCompanionSkillInput);
            base.OnRegister();
        }

        public override void OnRemove()
        {
            updateGameUI.RemoveListener(OnUIUpdate);
            showTutorialStep.RemoveListener(OnShowTutorialStep);
            hideTutorial.RemoveListener(OnHideTutorial);
            startGameSignal.RemoveListener(OnRoundStart);
            gameEnded.RemoveListener(OnGameEnded);
            comboSignal.RemoveListener(OnCombo);
            companionSkillInputSignal.RemoveListener(OnCompanionSkillInput);
            base.OnRemove();
        }

        protected override void WireUp()
        {
            view.activateCompanion += OnActivating;
            view.cancelCompanion += OnCancel;
            view.activateCompanionSkill += ActivateCompanionSkill;
            view.companionProgressView.characterAnimationStateChanged += OnCharacterStateChange;
            base.WireUp();
        }

        protected override void TearDown()
        {
            view.activateCompanion -= OnActivating;
            view.cancelCompanion -= OnCancel;
            view.activateCompanionSkill -= ActivateCompanionSkill;
            view.companionProgressView.characterAnimationStateChanged -= OnCharacterStateChange;
            base.TearDown();
        }

        protected bool LockUI(float delayTime)
        {
            if(_isAcceptInput){
                _isAcceptInput = false;
                Loom.QueueOnMainThread(()=> { _isAcceptInput = true; }, delayTime);  
				return true;
            }
			return false;
        }

        private void OnCompanionSkillInput(int index)
        {
            if (!CanPlaceSpecial(index))
            {
                return;
            }
            if (companion.state == CompanionState.Activated)
            {
                bool isColorCollectingState = level.companionType == CompanionTypeId.ColorCollect;
                if (isColorCollectingState || !HasComponent(CId.InputBlocking, index))
                {
                    float delayTime = 0f;
                    if (settings.companionSkillFlyHeadFlag > 0)
                    {
                        delayTime = 3.0f;
                    }
                    //Lock UI.
                    if(!LockUI(delayTime + 0.5f)){
                        return;
                    }
                    if (settings.companionSkillFlyHeadFlag > 0)
                    {
                        playUIAnimationSignal.Dispatch(UIAnimationID.STAGE_COMPANION_FLY_HEAD);
                    }

                    view.ShowBubble(false, string.Empty, true, string.Empty,false);

                    Loom.QueueOnMainThread(()=>
                    {
                        ResetSelection();
                        activateCompanion.Dispatch(index);
                        if(levelList.currentLevelIndex + 1 == 12)
                        {
                            trackFunnel.Dispatch(1203, "used skill of level 12");
                        }
                        missionDone.Dispatch(new MissionVO(11, 0, 1));
                        if (tutorial.isActive)
                        {
                            tutorialGemSwapSignal.Dispatch();
                        }
                    }, delayTime);
                }
            }
        }

       private bool CanPlaceSpecial(int index)
        {
            //Check selection.
            int skillID = companion.skillID;
            ISkill skill = skillDic.getSkillByID(skillID);
            if(skill.selection > 0){
                IList<Entity> items = board.GetItemsAt(index);
                bool isHex = false;
                foreach(Entity entity in items)
                {
                    isHex |= entity.HasComponent(CId.Hitpoints);
                }
                return isHex;
            }else{
                //Can not placed on blocking items and glue.
                if (itemHelper.IsBlockingOrGlue(index))
                {
                    return false;
                }
            }
            return true;
        }

        private void ResetSelection()
        {
            SetSelectionLayer(move.origin, false);
            move.target = -2;
        }

        protected void SetSelectionLayer(int itemIndex,bool selected = false)
        {
            setSelection.Dispatch(itemIndex, selected);
        }

        private bool HasComponent(int compId, int index)
        {
            IList<Entity> items = board.GetItemsAt(index);
            Entity itemNeedingSelection = FindByComponent(items, compId);
            return itemNeedingSelection != null;
        }

        protected Entity FindByComponent(IList<Entity> entities, int compTypeId)
        {
            int count = entities.Count;
            for (int i = 0; i < count; i++)
            {
                Entity entity = entities[i];
                if (entity.HasComponent(compTypeId))
                {
                    return entity;
                }
            }
            return null;
        }

        private void AddPrechargeBoost()
        {
            if (roundStats.companionPrecharge > 0 && !_companionPrechargeGotAdded)
            {
                Log.Info("____Precharge Companion: " + roundStats.companionPrecharge);
                companion.state = CompanionState.Charging;
                companion.Charge(roundStats.companionPrecharge);
                _companionPrechargeGotAdded = true;
            }
        }

        private void OnUIUpdate()
        {
            UpdateCompanionState();
            ShowProgress();
            ShowButton();
            ShowBubble();
        }

        private void OnRoundStart()
        {
            if (!tutorial.hasSteps)
            {
                AddPrechargeBoost();
                showCharacterSignal.Dispatch(CharacterPosition.bottom, 0);
            }
            _energyFull = false;
            view.Show();
            view.StartRound();
            if (settings.avatar_skill_open_level - 1 > levelList.currentLevelIndex)
            {
                _canUseSkill = false;
                view.SetCompanionSkill(false);
            }
            else
            {
                _canUseSkill = true;
                view.SetCompanionSkill(true);
            }
        }

        private void OnGameEnded()
        {
            showCharacterSignal.Dispatch(CharacterPosition.off, 0);
            view.Hide();
        }

        private void OnShowTutorialStep(TutorialViewData data)
        {
            _tutorialActive = (tutorial.GetCurrentStep() != null);
        }

        private void OnHideTutorial()
        {
            if (_tutorialActive)
            {
                view.Show();
                _tutorialActive = false;
                //Reset character state when tutorial ends
                OnCharacterStateChange(view.companionProgressView.currentCharacterState);
                AddPrechargeBoost();
            }
        }

        private void UpdateCompanionState()
        {
            view.UpdateState(companion.state);
        }

        private void ShowProgress()
        {
            bool shouldBeVisible = false;
            switch (companion.state)
            {
                case CompanionState.None:
                case CompanionState.Charging:
                case CompanionState.Ready:
                case CompanionState.Activated:
                case CompanionState.Running:
                    shouldBeVisible = true;
                    break;
            }

            float p = (shouldBeVisible == false) ? 0f : companion.chargeLevel;

            view.ShowProgress(shouldBeVisible, p);

            if (p >= 1.0)
            {
                if (_energyFull == false)
                {
                    _energyFull = true;
                    if (_canUseSkill)
                    {
                        audioService.Play(AudioId.EnergyFull, true);
                    }
                }
            }
            else
            {
                _energyFull = false;
            }
        }

        private void ShowButton()
        {
            bool shouldShow;
            shouldShow = companion.state == CompanionState.Ready && this.phases.currentType == PhaseType.ReceivingInput;
            view.ShowButton(shouldShow);
        }

        private void ShowBubble()
        {
            bool tutorialActive = (tutorial.GetCurrentStep() != null);
            bool visible = this.companion.state == CompanionState.Activated;
            string text = string.Empty;
            bool isCancelable = companion.isCancelable;

            if (visible)
            {
                ColorId replaceColor = ReplaceColorIfNotPresentAndNeededAndOnBoard();
                companion.currentColor = replaceColor;

                string spriteId = colors.GetSpriteId(replaceColor);
                if (this.companion.movesAmount > 0)
                {
                    text = localizationService.GetText(this.companion.descriptionLocalizationKey);
                }
                else
                {
                    text = localizationService.GetText(this.companion.descriptionLocalizationKey);
                }

                isCancelable &= companion.state != CompanionState.Running;

                if(companion.skillID == 1){
                    text = localizationService.GetText(this.companion.descriptionLocalizationKey, new object[]{"#" + spriteId});
                }
            }
            else if (companion.state == CompanionState.Running)
            {
                view.movesCount = companion.remainingMoves;
            }
            if (!tutorialActive)
            {
                int skillID = companion.skillID;
                ISkill skill = skillDic.getSkillByID(skillID);
                bool activable = skill.selection <= 0;
                view.ShowBubble(visible, text, isCancelable, skill.icon , activable);
            }

        }

        private ColorId ReplaceColorIfNotPresentAndNeededAndOnBoard()
        {
            if (level.companionType == CompanionTypeId.ColorChanger)
            {
                ColorId currentColorId = companion.currentColor;

                    IDictionary<ColorId, int> colorCountsOnBoard = GetColorCountsOnBoard();
                    if (IsNeededInObjectives(currentColorId))
                    {
                        return currentColorId;
                    }
                    else
                    {
                        foreach (KeyValuePair<ColorId, int> colorCountOnBoard in colorCountsOnBoard)
                        {
                            ColorId colorIdOnBoard = colorCountOnBoard.Key;
                            if (IsNeededInObjectives(colorIdOnBoard))
                            {
                                return colorIdOnBoard;
                            }
                        }

                        if (colorCountsOnBoard.ContainsKey(currentColorId))
                        {
                            return currentColorId;
                        }
                        else
                        {
                            foreach (KeyValuePair<ColorId, int> colorCountOnBoard in colorCountsOnBoard)
                            {
                                ColorId colorIdOnBoard = colorCountOnBoard.Key;
                                if (colorCountsOnBoard.ContainsKey(colorIdOnBoard))
                                {
                                    return colorIdOnBoard;
                                }
                            }
                        }
                    }
            }
            return companion.currentColor;
        }

        private bool IsNeededInObjectives(ColorId colorId)
        {
            IList<ColorWinningCondition> colorWinningConditions = level.colorWinningConditions;
            int colorCount = objectives.GetColorCount(colorId);
            foreach (ColorWinningCondition condition in colorWinningConditions)
            {
                foreach (ColorId colorIdFromCondition in condition.colors)
                {
                    if (colorIdFromCondition == colorId)
                    {
                        return condition.amount > colorCount;
                    }
                }
            }
            return false;
        }

        private IDictionary<ColorId, int> GetColorCountsOnBoard()
        {
            Dictionary<ColorId, int> result = new Dictionary<ColorId, int>();
            for (int i = 0; i < board.count; i++)
            {
                Entity item = board.GetItemAt(LayerId.Items, i) as Entity;
                if (item != null && item.HasComponent(CId.ItemColor))
                {
                    ColorId colorId = ((ItemColor)item.GetComponent(CId.ItemColor)).id;
                    if (result.ContainsKey(colorId) == false)
                    {
                        result[colorId] = 0;
                    }
                    result[colorId] = result[colorId] + 1;
                }
            }
            return result;
        }

        private void OnActivating()
        {
            companion.state = CompanionState.Activated;
            if (companion.inputType == InputTypeId.Swap)
            {
                phases.Enter(PhaseType.ActivatingCompanion);
                setBackgroundColor.Dispatch(new Alsanor.Utils.Math.Vector4<float> { r = 0.5f, g = 0.5f, b = 0.5f, a = 1f });
            }
            advanceTutorial.Dispatch();
            resetHint.Dispatch();
            updateGameUI.Dispatch();
            markCompanionTargets.Dispatch();
            passiveSkillDataPerRound_Game.FreezeMoveByCompanion();
        }

        private void ActivateCompanionSkill()
        {
            if (companion.state == CompanionState.Activated)
            {
                float delayTime = 0f;
                if (settings.companionSkillFlyHeadFlag > 0)
                {
                    delayTime = 3.0f;
                }
                //Lock UI.
                if (!LockUI(delayTime + 0.5f))
                {
                    return;
                }

                if (settings.companionSkillFlyHeadFlag > 0)
                {
                    playUIAnimationSignal.Dispatch(UIAnimationID.STAGE_COMPANION_FLY_HEAD);
                }

                view.ShowBubble(false, string.Empty, true, string.Empty, false);

                Loom.QueueOnMainThread(()=>
                {
                    int index = board.FindFirstCanPlaceSpecial();
                    activateCompanion.Dispatch(index);
                    if (levelList.currentLevelIndex + 1 == 12)
                    {
                        trackFunnel.Dispatch(1203, "used skill of level 12");
                    }
                    missionDone.Dispatch(new MissionVO(11, 0, 1));
                }, delayTime);
            }
        }

        private void OnCancel()
        {
            setBackgroundColor.Dispatch(new Alsanor.Utils.Math.Vector4<float> { r = 1f, g = 1f, b = 1f, a = 1f });
            resetCompanionTargets.Dispatch();
            companion.state = CompanionState.Ready;
            phases.Enter(PhaseType.ReceivingInput);
            prepareHint.Dispatch();
            OnUIUpdate();
        }

        private void OnCharacterStateChange(CharacterState state)
        {
            if (!_tutorialActive)
            {
                setCompanionCharacterStateSignal.Dispatch(state, false);
            }
        }

        private void OnCombo(int num)
        {
            view.SetCombo(num);
        }

    }

}

    public class CompanionProgressBarsView : UnityEngine.MonoBehaviour
    {
        public UISprite progessSprite;
        public UnityEngine.Transform smile;
        public UnityEngine.Transform smile_sprite;

        public void SetProgress(float p)
        {
            p *= 0.95f;
            float to = UnityEngine.Mathf.Lerp(0.08f, 0.95f, p);
            progessSprite.fillAmount = to;

            float angle = to * 180.0f;
            UnityEngine.Quaternion q = UnityEngine.Quaternion.AngleAxis(angle, UnityEngine.Vector3.back);
            smile.localRotation = q;

            q = UnityEngine.Quaternion.AngleAxis(angle, UnityEngine.Vector3.forward);
            smile_sprite.localRotation = q;
        }
    }

    public class CompanionProgressView : UnityEngine.MonoBehaviour
    {
        private const string ANIMATION_TRANSITION = "show";

        public UnityEngine.GameObject button;

        public CompanionProgressBarsView _bar;

        public UnityEngine.Animator progressAnimator;

        private CharacterState _currentCharacterState;
        public CharacterState currentCharacterState
        {
            get
            {
                return _currentCharacterState;
            }
        }

        public event System.Action<CharacterState> characterAnimationStateChanged;

        private bool _isAnimating;
        private float _value;
        private CameraShake _cameraShake;

        private void Awake()
        {
            gameObject.SetActive(true);
            _cameraShake = UnityEngine.Object.FindObjectOfType<CameraShake>();
            NGUITools.SetActive(button, false);
            SetProgressBarVisibility(false);
        }

        private void OnDestroy()
        {
        }

        public void StartRound()
        {
            SetProgressBarVisibility(true);
        }

        public void SetProgress(float p)
        {
            if (!gameObject.activeInHierarchy)
                return;
            if (!_isAnimating)
            {
                if (p != 0)
                {
                    StartCoroutine(Animate(0.3f, _value, p, Alsanor.Utils.Equations.BackEaseOut));
                    _value = p;
                }
                else
                {
                    if (_value > 0)
                    {
						StartCoroutine(Animate(0.3f, _value, p, Alsanor.Utils.Equations.BackEaseOut));  
                    }
                    else
                    {
                        _bar.SetProgress(p);
                    }
                    _value = p;
                }
                SetCharacterStateByProgress(p);    
            }
        }

        public void PlayAnimation()
        {
            if (!gameObject.activeInHierarchy)
                return;
            if (!_isAnimating)
            {
                _isAnimating = true;
                StartCoroutine(AnimateFullCharge());    
            }
            else
            {
                Log.Info("Animation is already playing!");
            }
        }

        public void SetCharacterStateByProgress(float p)
        {
            CharacterState newState = _currentCharacterState;
            if (_currentCharacterState == CharacterState.idle &&
                p > 0.5f && p < 1f)
            {
                newState = CharacterState.idle_50;
            }
            else if ((_currentCharacterState == CharacterState.idle_50 ||
                _currentCharacterState == CharacterState.idle) &&
                p > 0.75 && p < 1)
            {
                newState = CharacterState.idle_75;
            }
            else if (p >= 1f)
            {
                newState = CharacterState.loaded;
            }

            _currentCharacterState = newState;
            characterAnimationStateChanged(newState);
        }

        public void Reset()
        {
            _currentCharacterState = CharacterState.idle;
            characterAnimationStateChanged(_currentCharacterState);
            progressAnimator.SetInteger("state", 3);
            _isAnimating = false;
        }

        private System.Collections.IEnumerator AnimateFullCharge()
        {
            if (!gameObject.activeInHierarchy)
                yield break;
            yield return StartCoroutine(Animate((1f - _value) * 0.6f, _value, 1f, Alsanor.Utils.Equations.QuadEaseIn));
            progressAnimator.SetInteger("state", 1);
            SetCharacterStateByProgress(1f);
        }

        private System.Collections.IEnumerator Animate(float duration, float startValue, float endValue, Alsanor.Utils.EquationDelegate equation)
        {
            if(startValue == endValue)
            {
                yield break;
            }
            var diff = endValue - startValue;
            float t = 0;
            while (t < duration)
            {
                float progress = startValue + equation(t, duration, 0f, diff);
                _bar.SetProgress(progress);
                t += UnityEngine.Time.deltaTime;
                yield return new UnityEngine.WaitForFixedUpdate();
            }
            _bar.SetProgress(endValue);
        }

        public void SetProgressBarVisibility(bool vis)
        {
        }

        public void ShowParticles()
        {
            GetComponentInChildren<UnityEngine.ParticleSystem>().Play();
            NGUITools.SetActive(button, true);
        }

        public void AnimationFinished()
        {
            _isAnimating = false;
        }
    }

    public class CompanionView : WireableView, ICompanionView
    {
        private const int START_POSITION = -700;
        public CompanionProgressView progress;
        public CompanionButtonView activateButton;
        public UnityEngine.GameObject descriptionBubble;
        public UILabel descriptionBubbleLabel;
        public UISprite skill_icon;
        public UIButton closeButton;
        public UIButton activateBtn;
        public UnityEngine.GameObject companionSkill;
        public UnityEngine.GameObject GMPanel;
        private CompanionState currentState = CompanionState.Charging;
        public ComboView comboView;

        public event System.Action activateCompanion;
        public event System.Action cancelCompanion;
        public event System.Action onTestWinGame;
        public event System.Action activateCompanionSkill;
        public CompanionProgressView companionProgressView
        {
            get
            {
                return this.progress;
            }
        }

        public int movesCount
        {
            set
            {
            }
        }

        private void Awake()
        {
            UnityEngine.Vector3 pos = gameObject.transform.localPosition;
            pos.y = START_POSITION;
            gameObject.transform.localPosition = pos;
            #if UNITY_EDITOR
            GMPanel.SetActive(true);
            #else
            GMPanel.SetActive(false);
            #endif
        }

        public void UpdateState(CompanionState newState)
        {
            if (this.currentState == CompanionState.Charging && newState == CompanionState.Ready)
            {
                this.ShowUnlockAnimation();
            }
            bool companionStateResetToNone = (this.currentState == CompanionState.Activated && newState == CompanionState.Receiving);
            bool companionStateResetToCharging = (this.currentState == CompanionState.Running && newState == CompanionState.Charging);
            if (companionStateResetToNone || companionStateResetToCharging)
            {
                this.progress.Reset();
            }
            this.currentState = newState;
            if (this.currentState == CompanionState.Charging)
            {
                HideButton();
            }
        }

        public void ShowProgress(bool vis, float p)
        {
            this.progress.SetProgress(p);
            if (vis)
            {
                this.progress.SetProgressBarVisibility(vis);
            }
        }

        public void StartRound()
        {
            this.progress.StartRound();
        }

        private System.Collections.IEnumerator AnimateContainer(float duration, float startValue, float endValue, Alsanor.Utils.EquationDelegate equation, float delay = 0.0f)
        {
            if (startValue == endValue)
            {
                yield break;
            }
            var diff = endValue - startValue;
            float t = 0;
            UnityEngine.Vector3 pos = gameObject.transform.localPosition;

            yield return new UnityEngine.WaitForSeconds(delay);

            while (t < duration)
            {
                pos.y = startValue + equation(t, duration, 0f, diff);
                gameObject.transform.localPosition = pos;
                t += UnityEngine.Time.deltaTime;
                yield return new UnityEngine.WaitForFixedUpdate();
            }
            pos.y = endValue;
            gameObject.transform.localPosition = pos;
        }

        private void ShowUnlockAnimation()
        {
            if (gameObject.activeSelf)
            {
                this.progress.PlayAnimation();
            }
        }

        public void ShowButton(bool vis)
        {
            if (vis)
            {
                this.activateButton.Show();
                this.progress.SetProgressBarVisibility(false);
            }
            this.activateButton.ShowButton(vis);
        }

        public void HideButton()
        {
            this.activateButton.Hide();
        }

        public void ShowBubble(bool vis, string text, bool cancelable, string iconName, bool activable)
        {
            NGUITools.SetActive(this.descriptionBubble, vis);
            if (vis)
            {
                this.descriptionBubbleLabel.text = text;
                this.skill_icon.spriteName = iconName;
                NGUITools.SetActive(this.closeButton.gameObject, cancelable);
                NGUITools.SetActive(this.activateBtn.gameObject, activable);
            }
        }

        public void OnActivateCompanion()
        {
            activateBtn.gameObject.SetActive(false);
            if (this.activateCompanionSkill != null)
                this.activateCompanionSkill();
        }

        public void Show()
        {
            StopAllCoroutines();
			StartCoroutine(AnimateContainer(0.5f, START_POSITION, 0, Alsanor.Utils.Equations.BackEaseOut, 0f)); 
        }

        public void Hide()
        {
            StopAllCoroutines();
			StartCoroutine(AnimateContainer(0.5f, 0, START_POSITION, Alsanor.Utils.Equations.BackEaseOut, 0f));
        }

        public void OnActivate()
        {
            activateButton.Hide();
            if (this.activateCompanion != null)
                this.activateCompanion();
        }

        public void OnCancel()
        {
            activateButton.Show();
            if (this.cancelCompanion != null)
                this.cancelCompanion();
        }

        public void SetCompanionSkill(bool visible)
        {
            companionSkill.SetActive(visible);
        }

        public void OnTestWinGame()
        {
        }

        public void SetCombo(int num)
        {
            comboView.SetComboNum(num);
        }
    }
