/*
 * Turns PlayUIAnimationSignal ids into view animations and applies buff effects as flown items
 * land. Objective progress cached from InitUIAniScoreAndObjectives is passed to the view on
 * STAGE_FLY_ITEM, together with the passive skill buff ids and icons, which
 * InitBoardFlyItemsSignal also broadcasts. When the view reports that an item finished flying,
 * OnFlyItemDone applies that buff: extra moves, companion precharge by percent or free boosts.
 * Every animation request schedules a view reset 3 seconds later, and DelayScreenFlow
 * re-dispatches a screen flow after 4 seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Foundation.Json;

namespace Alsanor.Hex4
{
    public class UIAnimationMediator : Alsanor.Strange.Mediators.Mediator<IUIAnimation>
    {
        [Inject]
        public ManagedViewEventSignal managedViewEvent { get; set; }

        [Inject]
        public PlayUIAnimationSignal playUIAnimationSignal { get; set; }

        [Inject]
        public DelayScreenFlow delayScreenFlow { get; set; }

        [Inject]
        public InitUIAniScoreAndObjectivesSignal initUIAniScoreAndObjectives { get; set; }

        [Inject]
        public IPassiveSkillDataPerRound passiveSkillData { get; set; }

        [Inject]
        public IBuffDic buffDic { get; set; }

        [Inject]
        public InitBoardFlyItemsSignal initBoardFlyItemsSignal { get; set; }

        [Inject]
        public InitCompanionFlyHead initCompanionFlyHead { get; set; }

        [Inject]
        public ILevelList levelList { get; set; }

        [Inject]
        public ICustomLevelDic customLevelDic { get; set; }

        [Inject]
        public IUser user { get; set; }

        [Inject]
        public ISkillDic skillDic { get; set; }

        [Inject]
        public IGameConfig gameConfig { get; set; }

        [Inject]
        public UpdateBoostsUISignal updateBoostUI { get; set; }

        [Inject]
        public ICommandQueue commandQueue { get; set; }

        [Inject]
        public IAudioService audioService {get; set;}


        /// <summary>
        /// Set by OnInitScoreAndObjectives. It is null if STAGE_FLY_ITEM arrives before that
        /// signal, and the view then receives null.
        /// </summary>
        private IList<ObjectiveProgress> levelObjective;

        /// <summary>
        /// Each subscription here is removed in OnRemove, which must be kept in step.
        /// </summary>
        public override void OnRegister()
        {
            base.OnRegister();
            view.OnClose += OnClose;
            view.onFlyItemDone += OnFlyItemDone;
            playUIAnimationSignal.AddListener(OnPlayUIAnimation);
            delayScreenFlow.AddListener(OnDelayScreenFlow);
            initUIAniScoreAndObjectives.AddListener(OnInitScoreAndObjectives);
            initCompanionFlyHead.AddListener(OnInitCompanionFlyHead);
        }

        public override void OnRemove()
        {
            base.OnRemove();
            view.OnClose -= OnClose;
            view.onFlyItemDone -= OnFlyItemDone;
            playUIAnimationSignal.RemoveListener(OnPlayUIAnimation);
            delayScreenFlow.RemoveListener(OnDelayScreenFlow);
            initUIAniScoreAndObjectives.RemoveListener(OnInitScoreAndObjectives);
            initCompanionFlyHead.RemoveListener(OnInitCompanionFlyHead);
        }

        // 点击屏幕任何位置，画面放下
        protected void OnClose()
        {
            view.Reset();
        }

        private void OnInitCompanionFlyHead(int avatarID)
        {
            // The head shown is the type name of the user's current fight avatar.
            view.SetAvatarHead(user.avatarData.GetAvatarType(user.avatarData.currentFightAvatarID).ToString());
        }

        private void OnPlayCompanionFlyHead()
        {
            view.PlayCompanionSkillHead();
        }

        private void OnInitScoreAndObjectives(IList<ObjectiveProgress> progress,
            float completionPercentage, IScore score)
        {
            levelObjective = null;
            levelObjective = progress;
        }

        /// <summary>
        /// icons and buffIDS are parallel lists in passiveSkillData order, so icons[i] belongs to
        /// buffIDS[i]. The board and the view both rely on this pairing.
        /// </summary>
        private void OnFlyItemsAndObjectives()
        {
            // add passive skill and objectives
            List<string> icons = new List<string>();
            List<int> buffIDS = new List<int>();
            for (int i = 0; i < passiveSkillData.passiveSkillID.Count; i++)
            {
                int skillID = passiveSkillData.passiveSkillID[i];
                IBuff buff = buffDic.getBuffById(skillID);
                icons.Add(buff.icon);
                buffIDS.Add(skillID);
            }

            initBoardFlyItemsSignal.Dispatch(buffIDS, icons);

            ILevel level = levelList.level;

            view.PlayRoundObjectiveAndItems(levelObjective, icons, buffIDS, level, buffDic);
        }

        private void OnDelayScreenFlow(string screenFlow)
        {
            // The screen flow event is dispatched 4 seconds later on the main thread.
            Loom.QueueOnMainThread(()=>
            {
                managedViewEvent.Dispatch(screenFlow);
            },4);
        }

        private void OnPlayUIAnimation(UIAnimationID animationID)
        {
            switch (animationID)
            {
                case UIAnimationID.STAGE_FLY_STAR_1:
                // Star animations go through commandQueue, so they run in queue order. Each plays
                // the star sound and the fly animation for 1, 2 or 3 stars after a further 0.2
                // seconds.
                commandQueue.AddTE(()=>{

                    //延迟一会
                    Loom.QueueOnMainThread(()=>{
                        audioService.Play(AudioId.MapStarGet, true);
                        view.PlayStageStarFlyAni(1);
                    },0.2f);

                });                
                    break;
                case UIAnimationID.STAGE_FLY_STAR_2:

                    commandQueue.AddTE(()=>{

                        //延迟一会
                        Loom.QueueOnMainThread(()=>{
                            audioService.Play(AudioId.MapStarGet, true);
                            view.PlayStageStarFlyAni(2);
                        },0.2f);
                    });                

                    break;
                case UIAnimationID.STAGE_FLY_STAR_3:

                    commandQueue.AddTE(()=>{

                        //延迟一会
                        Loom.QueueOnMainThread(()=>{
                            audioService.Play(AudioId.MapStarGet, true);
                            view.PlayStageStarFlyAni(3);
                        },0.2f);
                    });                

                    break;

                case UIAnimationID.APP_FLY_HEART:
                    
                    view.PlayAppHeartFlyAni();

                    break;
                case UIAnimationID.STAGE_FLY_BANNER:
                    view.FlyBarnner();
                    break;
                case UIAnimationID.STAGE_FLY_ITEM:
                    OnFlyItemsAndObjectives();
                    break;
                case UIAnimationID.STAGE_CHANGE_ALL_COLOR:
                    OnGameColorChanger("change_all_color");
                    break;
                case UIAnimationID.STAGE_COMPANION_FLY_HEAD:
                    OnPlayCompanionFlyHead();
                    break;
            }

            // Runs for every id, including ids with no case, and resets the view 3 seconds after
            // the request.
            Loom.QueueOnMainThread(()=>{OnClose();},3);
        }

        private void OnGameColorChanger(string animationName)
        {
            view.PlaySkillAnimation(animationName);
        }


        private void OnFlyItemDone(int buffID)
        {
            IBuff buff = buffDic.getBuffById(buffID);
            // Buff types without a case here have no effect when their item lands.
            switch ((BuffTypeID)buff.buff_type)
            {
                case BuffTypeID.ADD_MOVE:
                    // param_1 is the number of extra moves, and non-positive values are ignored.
                    // For example, 20 max moves with param_1 3 becomes 23.
                    if (buff.param_1 > 0)
                    {
                        passiveSkillData._round.maxMoves = passiveSkillData._round.maxMoves + buff.param_1;
                        passiveSkillData._updateGameUi.Dispatch();
                    }
                    break;
                case BuffTypeID.INIT_SKILL_CHARGE:

                    int precharge = 0;
                    precharge = buff.param_1;
                    if (precharge > 0)
                    {
                        // param_1 is a percent of the companion's required charge: required 200
                        // with precharge 25 charges 50. A Ready companion is left untouched;
                        // otherwise its state is set to Charging before the charge is added.
                        float companionCharged = passiveSkillData._companion.requiredCharge * precharge / 100f;
                        if (passiveSkillData._companion.state != CompanionState.Ready)
                        {
                            passiveSkillData._companion.state = CompanionState.Charging;
                            passiveSkillData._companion.Charge(companionCharged);
                            passiveSkillData._updateGameUi.Dispatch();
                        }
                    }
                    break;
                case BuffTypeID.INIT_ADD_SKILL_CHARGE:

                    // Handled the same way as INIT_SKILL_CHARGE: a percent of the required charge,
                    // skipped when the companion is Ready.
                    int addPrecharge = buff.param_1;
                    if (addPrecharge > 0)
                    {
                        float companionCharged = passiveSkillData._companion.requiredCharge * addPrecharge / 100f;
                        if (passiveSkillData._companion.state != CompanionState.Ready)
                        {
                            passiveSkillData._companion.state = CompanionState.Charging;
                            passiveSkillData._companion.Charge(companionCharged);
                            passiveSkillData._updateGameUi.Dispatch();
                        }
                    }
                    break;
                case BuffTypeID.FREE_BOOST:
                    FreeBoost(user, buff); 
                    break;
            }
        }

        void FreeBoost(IUser user, IBuff buff)
        {
            // param_3 holds '|'-separated 1-based indices into the current level's stageItem list.
            // For example, "2|1" grants the boosts of stageItem[1] and stageItem[0].
            if (!string.IsNullOrEmpty(buff.param_3))
            {
                ISkill skill = null;

                int levelIdx = levelList.currentLevelIndex;
                ICustomLevel currLevelData = customLevelDic.GetItemByLevel(levelIdx);

                List<Custem_Level_Item> customItems = currLevelData.stageItem;
                Custem_Level_Item item = null;

                string[] freeBoosts = buff.param_3.Trim().Split('|');
                // Reads no more entries than the stage item list holds.
                for (int i = 0; i < freeBoosts.Length && i < customItems.Count; i++)
                {
                    // int.Parse throws on a non-numeric entry, which stops the loop with earlier
                    // boosts already granted.
                    int temp = int.Parse(freeBoosts[i]);

                    item = customItems[temp-1];

                    skill = skillDic.getSkillByID(item.item_id);
                    // freeAmount is set to 1, not added to, so listing the same boost type twice
                    // still leaves one free use.
                    user.boosts[(BoostType)skill.skill_type].freeAmount = 1;

                    updateBoostUI.Dispatch((BoostType)skill.skill_type);
                }
            }
        }

    }
}
