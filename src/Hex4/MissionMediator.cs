/*
 * Runs the mission list screen. OnMission loads the configs and user data into the view and fills
 * the regular and daily reward counts. OnGetAward applies one claimed reward and tracks it.
 * OnGetAllAward hands the claim-all work to the award screen through the shared args and a view
 * event. The counts are refreshed from this view and through refreshMissionSignal, which this
 * mediator also listens to while registered. Changes are saved only when Cancel runs with needSave
 * set.
 */
using UnityEngine;
using Pitaya.Services;
using Alsanor.Strange.Mediators;

namespace Alsanor.Hex4
{
    public class MissionMediator : Mediator<IMissionView>
    {
        [Inject]
        public ICommonArgs commonArgs { get; set; }
        [Inject]
        public IUser user { get; set; }
        [Inject]
        public IPitayaService pitaya { get; set; }
        [Inject]
        public ICommonConfirm commonConfirmContext { get; set; }
        [Inject]
        public IMissionConfigList missionConfigs { get; set; }
        [Inject]
        public IRewardDic rewardDic { get; set; }
        [Inject]
        public SaveUserSignal saveUser { get; set; }
        [Inject]
        public RefreshMissionSignal refreshMissionSignal { get; set; }
        [Inject]
        public ForceWorldMapDragSignal forceWorldMapDragSignal { get; set; }
        [Inject]
        public TrackMissionSignal trackMissionSignal { get; set; }
        [Inject]
        public TrackFunnelSignal trackFunnel { get; set; }

        [Inject]
        public IAudioService audioService { get; set; }
        [Inject]
        public ILocalizationService localizationService { get; set; }
        [Inject]
        public ManagedViewEventSignal managedViewEvent { get; set; }

        /// <summary>
        /// Set by OnMission from the daily check or by any claimed reward; Cancel consumes it.
        /// </summary>
        bool needSave = false;

        public override void OnRegister()
        {
            view.onCancel += Cancel;
            view.onGetAward += OnGetAward;
            view.onRefreshMissionNum += OnRefreshMissionNum;
            view.onEnableMap += OnEnableMap;
            view.onMission += OnMission;
            view.onGetAllAward += OnGetAllAward;

            // The award screen dispatches this signal after a claim-all, which keeps the counts
            // here current. The listener is removed in OnRemove, so a removed mediator is not
            // called.
            refreshMissionSignal.AddListener(RefreshViewMissionNum);

            base.OnRegister();
        }

        public override void OnRemove()
        {
            view.onCancel -= Cancel;
            view.onGetAward -= OnGetAward;
            view.onRefreshMissionNum -= OnRefreshMissionNum;
            view.onEnableMap -= OnEnableMap;
            view.onMission -= OnMission;
            view.onGetAllAward -= OnGetAllAward;

            refreshMissionSignal.RemoveListener(RefreshViewMissionNum);

            base.OnRemove();
        }

        void OnEnableMap(bool value)
        {
            audioService.Play(AudioId.MissionOpen);
            forceWorldMapDragSignal.Dispatch(value, "Mission");
        }

        void OnGetAllAward(int type)
        {
            // The award screen's mediator reads this arg to choose which list to claim and treats
            // 1 as daily, so the arg must be stored before the event is dispatched.
            commonArgs.AddArg("AllAwardType", type);
            managedViewEvent.Dispatch("!MissionAwards");
            audioService.Play(AudioId.MissionAwardGet);
        }

        public void OnMission()
        {
            // CheckIsNewDay runs before the data reaches the view, and its result becomes
            // needSave.
            needSave = user.missionData.CheckIsNewDay(missionConfigs.DailyMissionConfigs); // -- mission daily check

            view.progressStr = localizationService.GetText ("mission_progress");
            view.timeTitleStr = localizationService.GetText ("mission_time");

            view.SetMissionList(missionConfigs, user.missionData, rewardDic, localizationService);
            view.RefreshMissionNum(user.missionData.GetRewardCount(missionConfigs.MissionConfigs));
            view.RefreshDailyMissionNum(user.missionData.GetRewardCount(missionConfigs.DailyMissionConfigs));

            view.missionAwardStr = localizationService.GetText ("mission_getreward");
            // The funnel step is sent only while maxLevelIndex is at most 36: a value of 36 sends
            // it and 37 does not.
            if (user.maxLevelIndex <= 36)
            {
                trackFunnel.Dispatch(1252, "mission button pushed");
            }
        }

        void OnRefreshMissionNum()
        {
            // This mediator also listens to the signal, so dispatching it runs
            // RefreshViewMissionNum here once more, besides updating any other listener.
            RefreshViewMissionNum();
            refreshMissionSignal.Dispatch();
        }

        void RefreshViewMissionNum()
        {
            view.RefreshMissionNum(user.missionData.GetRewardCount(missionConfigs.MissionConfigs));
            view.RefreshDailyMissionNum(user.missionData.GetRewardCount(missionConfigs.DailyMissionConfigs));
        }

        void OnGetAward(IReward reward, bool showConfirm, IMissionConfig mission)
        {
            needSave = true;
            // Same granting rules as the award screen: diamonds and coins are synced with the tag
            // "MissionR" plus the reward id, and energy and tickets are added directly.
            if (reward.type == (int)FloatingItemInfo.ItemType.Diamonds) // diamond
            {
                pitaya.syncEcnomicLaw(user.HandleCurrency(reward.num, false), "MissionR" + reward.id);
            }
            else if (reward.type == (int)FloatingItemInfo.ItemType.Energy) // energy
            {
                user.energy += reward.num;
            }
            else if (reward.type == (int)FloatingItemInfo.ItemType.Coin) // coins
            {
                pitaya.syncEcnomicLaw(user.HandleCoin(0, 0, reward.num), "MissionR" + reward.id);
            }
            else if (reward.type == (int)FloatingItemInfo.ItemType.RouletteTicket) // tickets
            {
                user.gachaData.gachaTicket += reward.num;
            }

            if (showConfirm)
            {
                audioService.Play(AudioId.MissionAwardGet);
                ShowAwardConfirm(reward, mission);
            }

            // Tracking is sent for every claim, with or without the confirm dialog, and records
            // the player's maxLevelIndex at claim time.
            TrackMission.TrackMissionData missionTrackingContext = new TrackMission.TrackMissionData { mission_id = mission.id, action_made = "completed", lvl = user.maxLevelIndex, mission_type = mission.missionType };
            trackMissionSignal.Dispatch(missionTrackingContext);
        }

        private void ShowAwardConfirm(IReward reward, IMissionConfig mission)
        {
            // The confirm context is filled completely before "!ShowCommonView" is dispatched.
            commonConfirmContext.Reset();
            commonConfirmContext.descLabel = mission.missionName;
            if (reward.type == (int)FloatingItemInfo.ItemType.Diamonds) // diamond
            {
                commonConfirmContext.icon = "hud_d_icon";
            }
            else if (reward.type == (int)FloatingItemInfo.ItemType.Energy) // energy
            {
                commonConfirmContext.icon = "hud_h_icon";
            }
            else if (reward.type == (int)FloatingItemInfo.ItemType.Coin) // coins
            {
                commonConfirmContext.icon = "hud_c_icon";
            }
            else if (reward.type == (int)FloatingItemInfo.ItemType.RouletteTicket) // ticket
            {
                commonConfirmContext.icon = "hud_ga_icon";
            }
            commonConfirmContext.num = reward.num;
            commonConfirmContext.btnLabel = localizationService.GetText("code_ok");
            commonConfirmContext.state = 4;
            managedViewEvent.Dispatch("!ShowCommonView");
        }

        void Cancel()
        {
            // Closing here only flushes the pending save; unlike the award screen, it dispatches
            // no view event.
            if (needSave)
            {
                saveUser.Dispatch(true);
                needSave = false;
            }
        }

    }
}
