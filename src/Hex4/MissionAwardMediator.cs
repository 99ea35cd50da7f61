/*
 * Claims in one pass the missions the view finds ready and applies their rewards to the user.
 * OnRegister wires the view's events and then calls Show. Show hands the mission configs and data
 * to the view, reads which list to claim from the shared args and asks the view to claim them. The
 * view calls OnGetAward back once per reward. Rewards are applied at once, while saving waits
 * until Cancel.
 */
using Pitaya.Services;
using Alsanor.Strange.Mediators;

namespace Alsanor.Hex4
{
    public class MissionAwardMediator : Mediator<IMissionAwardView>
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
        public IBoostPurchase boostPurchase { get; set; } 
        [Inject]
        public ManagedViewEventSignal managedViewEvent { get; set; }
        [Inject]
        public IAudioService audioService { get; set; }
        [Inject]
        public ILocalizationService localizationService { get; set; }

        /// <summary>
        /// Set by any granted reward and cleared by Cancel, so one save covers a whole batch of
        /// claims.
        /// </summary>
        bool needSave = false;

        public override void OnRegister()
        {
            view.onCancel += Cancel;
            view.onGetAward += OnGetAward;
            view.onRefreshMissionNum += OnRefreshMissionNum;
            view.onEnableMap += OnEnableMap;
            // Show runs only after the handlers are attached, because GetAllAward invokes
            // onGetAward and onRefreshMissionNum directly, and invoking them with no subscriber
            // throws a NullReferenceException.
            base.OnRegister();
            Show();
        }

        public override void OnRemove()
        {
            view.onCancel -= Cancel;
            view.onGetAward -= OnGetAward;
            view.onRefreshMissionNum -= OnRefreshMissionNum;
            view.onEnableMap -= OnEnableMap;
            base.OnRemove();
        }

        protected void Show()
        {
            // OnMission must come first, because GetAllAward reads the configs, data and reward
            // table that this passes to the view.
            OnMission();
            // Reads the value stored under this key by MissionMediator.OnGetAllAward. The cast
            // unboxes an int, so 1 selects daily missions and any other int selects the regular
            // list. With no arg, isDailyMission keeps its earlier value.
            object x = commonArgs.PopArg("AllAwardType");
            if (x != null)
            {
                view.isDailyMission = (int)x == 1;
            }
            view.GetAllAward();
        }


        void OnEnableMap(bool value)
        {
            forceWorldMapDragSignal.Dispatch(value, "MissionAward");
        }

        public void OnMission()
        {
            view.SetMissionList(missionConfigs, user.missionData, rewardDic, localizationService);
        }

        void OnRefreshMissionNum()
        {
            refreshMissionSignal.Dispatch();
        }

        void OnGetAward(IReward reward, bool showConfirm, IMissionConfig mission)
        {
            needSave = true;
            // Diamonds and coins go through the user's handlers, and the result is synced with the
            // tag "MissionR" plus the reward id, so id 7 gives "MissionR7". Energy and tickets are
            // added to the user's fields with no sync. Any other type changes nothing but
            // needSave.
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
                ShowAwardConfirm(reward, mission);
            }
        }

        private void ShowAwardConfirm(IReward reward, IMissionConfig mission)
        {
            commonConfirmContext.Reset();
            commonConfirmContext.descLabel = mission.missionName;
            // A ticket reward matches none of these branches and sets no icon here.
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
            commonConfirmContext.num = reward.num;
            commonConfirmContext.btnLabel = localizationService.GetText("code_ok");
            commonConfirmContext.state = 4;
            managedViewEvent.Dispatch("!ShowCommonView");
        }

        void Cancel()
        {
            if (needSave)
            {
                saveUser.Dispatch(false);
                needSave = false;
            }
            managedViewEvent.Dispatch("!Cancel");
            // The screen's view goes with it; the next claim-all makes it anew.
            view.Remove();
        }

    }
}
