/*
 * Runs the gacha screen. It wires the view's events to handlers, picks the drawn item on each pull
 * and records it in the user's gacha data, then updates credit progress and pushes the result back
 * to the view. RefreshView runs first: it chooses the current pool and sets costs and the progress
 * bar. OnGachaDone then draws from that pool, fills view.oldScoreLevel and view.newScoreLevel,
 * dispatches tracking, mission and save signals, and shows the result. The fields avatarID,
 * isNewItem and isNewAvatar carry the last granted item to later handlers. When credit reaches 100
 * the view shows an exchange list, and OnCreditExchange grants the chosen item and sets credit
 * back to 0.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Alsanor.Lambda;
using Alsanor.Foundation.Json;
using Alsanor.Utils;
using Pitaya;
using Pitaya.Services;

namespace Alsanor.Hex4
{
    public class GachaMediator : ManagedMediator<IGachaView>
    {
        private const string UI_EVENT_SHOW_GACHA = "!ShowGacha";
        /// <summary>
        /// Set by OnGachaDone and OnCreditExchange and read later by ShowGachaEnd,
        /// RefreshScorePanel and CheckGachaProgress. RefreshView and CheckGachaProgress clear it
        /// along with isNewItem.
        /// </summary>
        private bool isNewAvatar;
        private bool isNewItem;
        /// <summary>
        /// Avatar of the last granted item. OnRefreshAvatar and RefreshScorePanel read only this
        /// field, so it must be assigned before either is called.
        /// </summary>
        private int avatarID;
        private static Action useItemAni;
        /// <summary>
        /// Whether the current pool still holds items the user lacks. RefreshView computes it, and
        /// it decides both the discounted coin cost and whether activity bonuses are shown.
        /// </summary>
        private bool hasNew = true;
        public GachaMediator() { }

        [Inject]
        public IUser user { get; set; }

        [Inject]
        public IAvatarItemDic avatarItemDic { get; set; }

        [Inject]
        public ManagedViewEventSignal managedViewEvent { get; set; }

        [Inject]
        public IGachaItemDic gachaItemDic { get; set; }

        [Inject]
        public UpdateGachaDataSignal updateGachaData { get; set; }

        [Inject]
        public SaveUserSignal saveUserdata { get; set; }

        [Inject]
        public ICharacterInfoList characterInfoList { get; set; }

        [Inject]
        public UpdateAppUISignal updateAppUI { get; set; }

        [Inject]
        public IAvatarAnimationList animationList { get; set; }

        [Inject]
        public ILocalizationService localizationService { get; set; }

        [Inject]
        public IPitayaService pitaya { get; set; }

        [Inject]
        public ICommonConfirm commonConfirmContext { get; set; }


        [Inject]
        public MissionDoneSignal missionDone { get; set; }

        [Inject]
        public IAvatarAnimationList avatarAnimationList { get; set; }


        [Inject]
        public IBuyCoinEnvironment buyCoinEnvironment { get; set; }

        [Inject]
        public ISettings settings { get; set; }

        [Inject]
        public GetNewAvatarSignal getNewAvatarSignal { get; set; }

        [Inject]
        public TrackGachaSignal trackGachaSignal { get; set; }

        [Inject]
        public ITrackingService trackingService { get; set; }

        [Inject]
        public CommonTutorialSignal commonTutorialSignal { get; set; }

        [Inject]
        public IBuffDic buffDic { get; set; }

        [Inject]
        public IThemeLevelList themeLevelList { get; set; }

        [Inject]
        public RefreshGachaTipSignal refreshGachaTipSignal { get; set; }

        [Inject]
        public IAvatarAnimationList avatarAnimations { get; set; }

        [Inject]
        public IUIState uiState { get; set; }

        [Inject]
        public IPricing pricing { get; set; }

		[Inject]
		public IActivityConfig activity { get; set; }


        #region managedMediator
        /// <summary>
        /// Every handler added here is removed in TearDown. Keep the two lists matched, or a
        /// torn-down mediator stays subscribed to the view and to updateAppUI.
        /// </summary>
        protected override void WireUp()
        {
            view.onGachaDone += OnGachaDone;
            view.onCancel += OnCancel;
            view.onCoinShop += OnCoinShop;
            view.onCreditExchange += OnCreditExchange;
            view.onClickItemTip += OnClickItemTip;
            view.checkHasNewItem += CheckHasNewItem;
            view.outOfTicket += OutOfTicket;
            view.onRefreshAvatar += OnRefreshAvatar;
            view.onRefreshScoreUp += OnRefreshScoreUp;
            view.onCheckCreditExchange += OnCheckCreditExchange;
			view.audioService = audioService;
            // RefreshCoin copies user.coin into view.coin whenever any code dispatches
            // updateAppUI, including OnGachaDone after it charges coins.
            this.updateAppUI.AddListener(RefreshCoin);
        }

        protected override void TearDown()
        {
            view.onGachaDone -= OnGachaDone;
            view.onCancel -= OnCancel;
            view.onCoinShop -= OnCoinShop;
            view.onCreditExchange -= OnCreditExchange;
            view.onClickItemTip -= OnClickItemTip;
            view.checkHasNewItem -= CheckHasNewItem;
            view.outOfTicket -= OutOfTicket;
            view.onRefreshAvatar -= OnRefreshAvatar;
            view.onRefreshScoreUp -= OnRefreshScoreUp;
            view.onCheckCreditExchange -= OnCheckCreditExchange;
            this.updateAppUI.RemoveListener(RefreshCoin);
        }

        /// <summary>
        /// Starts the Hide animation and deactivates the view's GameObject 0.5 seconds later on the
        /// main thread, so the animation has time to play first.
        /// </summary>
        protected override void OnHide()
        {
            this._managedView.TriggerAnimation("Hide", false, null);
            worldMapDragSignal.Dispatch();
            Loom.QueueOnMainThread(()=>{
                WireableView wv = (WireableView)(object)this._managedView.currentView;
                wv.gameObject.SetActive(false);
                },0.5f);
        }
        #endregion

        /// <summary>
        /// The owned avatar list is built from avatar IDs derived from owned items plus mini-level
        /// data. The avatar counts as new only when its ID is absent from that combined list.
        /// </summary>
        private bool IsGachaNewAvatar(int avatarID)
        {
            List<int> itemList = user.avatarData.GetAllAvatarIDByItem();
            List<int> miniList = user.miniLevelData.GetAllMini();
            List<int> avatarList = characterInfoList.GetAllAvatarID(itemList, miniList);
            bool isNewAvatar = false;
            if (!avatarList.Contains(avatarID))
            {
                isNewAvatar = true;
            }
            return isNewAvatar;
        }

        /// <summary>
        /// Picks the drawn item ID first. Coin pulls use the current pool: its first item when the
        /// user has no gacha data yet, otherwise an item chosen by a random percent. Ticket pulls
        /// use settings.gacha_pool_ticket in the same way, and fall back to the current pool when
        /// the ticket pool returns null.
        /// </summary>
        public void OnGachaDone(bool isCoinGacha)
        {
            int gachItemID = 0;
            bool isFirstGacha = false;
            if (isCoinGacha)//coin gacha
            {
                if (!user.gachaData.hasGachaData)//首次
                {
                    isFirstGacha = true;
                    gachItemID = gachaItemDic.GetFirstGachItem(user.gachaData.currentGachaPoolID).item_id;
                }
                else 
                {

                    // Both branches draw from the current pool by a random percent, so currency
                    // and non-currency coin pulls pick items the same way.
                    if(view.isCurrencyGacha)
                    {
                        gachItemID = gachaItemDic.GetGachItemByPercent(user.gachaData.currentGachaPoolID, gachaItemDic.GetRandomPercent()).item_id;
                    }
                    else
                    {
                        gachItemID = gachaItemDic.GetGachItemByPercent(user.gachaData.currentGachaPoolID, gachaItemDic.GetRandomPercent()).item_id;
                    }
                }
            }
            else//ticket gacha
            {

                if (!user.gachaData.hasGachaData)//首次
				{
					isFirstGacha = true;
					var gachItemByIndex = gachaItemDic.GetFirstGachItem(settings.gacha_pool_ticket);
					if (gachItemByIndex == null)
					{
						gachItemID = gachaItemDic.GetFirstGachItem(user.gachaData.currentGachaPoolID).item_id;
					}
					else
					{
						gachItemID = gachItemByIndex.item_id;
					}
				}
                else 
				{
					IGachaItem gachItemByPercent = gachaItemDic.GetGachItemByPercent(settings.gacha_pool_ticket, gachaItemDic.GetRandomPercent());
                    if (gachItemByPercent == null)
                    {
						gachItemID = gachaItemDic.GetGachItemByPercent(user.gachaData.currentGachaPoolID, gachaItemDic.GetRandomPercent()).item_id;
                    }
                    else
                    {
                        gachItemID = gachItemByPercent.item_id;
                    }
				}
            }
            // Evaluated before AddGachaItemOfPool records this draw, so it reflects what the user
            // held before the pull.
            isNewItem = user.gachaData.IsNewItem(gachItemID);
            user.gachaData.AddGachaItemOfPool(user.gachaData.currentGachaPoolID, gachItemID);//Add gach item
            IAvatarItem avatarItem = avatarItemDic.GetAvatarItemByID(gachItemID);
            avatarItem.item_des = localizationService.GetText(avatarItem.item_des_key);
            avatarID = avatarItem.GetAvatarID();
            isNewAvatar = IsGachaNewAvatar(avatarID);
            // The old score list is filled before updateGachaData is dispatched and the new one
            // after it. OnRefreshScoreUp later passes both lists to the view to show the change.
            CaculateScoreUp(avatarID, view.oldScoreLevel);

            // avatarID was assigned just above, so the avatar shown is the one that was drawn.
            OnRefreshAvatar("idle");
            if (isNewAvatar)
            {
                getNewAvatarSignal.Dispatch(avatarID);
                uiState.avatarState.getNewAvatarID = avatarID;
            }

            string itemName = localizationService.GetText("gacha_get_new", avatarItem.item_name);
            updateGachaData.Dispatch();
            CaculateScoreUp(avatarID, view.newScoreLevel);

            // Credit is captured before this pull's gain is added, and the view gets it as
            // progressTotal with the gain as progressDelta. Example: credit 40 and a duplicate
            // item give delta 20; with creditUp active that doubles to 40, the view gets 40 + 40,
            // and credit becomes 80.
            int coinOrIndex = user.gachaData.gachaCredit;
            int deltaCoinOrIndex = 0;

            if (!isNewItem)
            {//progress exchange
                deltaCoinOrIndex = 20;
            }
            else
            {
                deltaCoinOrIndex = 0;
                uiState.gachaState.newItemID = avatarItem.id;
            }
			if (activity.creditUp)
			{
				deltaCoinOrIndex *= 2;
			}

            int num = user.gachaData.GetAllItemNum();

            string gachaType = view.isCurrencyGacha ? "coins" : "tickets";
            // The view's coin or ticket count is subtracted from the user's to get the amount
            // spent. Example: user.coin 500 and view.coin 400 report a price of 100.
            int delta = view.isCurrencyGacha ? (user.coin - view.coin) : (user.gachaData.gachaTicket - view.ticket);
            var trackGachaData = new TrackGacha.TrackGachaData
            {
                gachaType = gachaType,//the currency used to doing gacha
                price = delta,//the amount of currency used to doing gacha 
                itemNum = num,//item amount
                itemName = avatarItem.item_name,
				gatchProgess = num,
                themeName=string.Format("Theme_{0}", user.gachaData.currentGachaPoolID),
                itemType=0,
				wSource ="Home",
                rareStatus = 0,
                gachaTicketNum = user.gachaData.gachaTicket
            };
            trackGachaSignal.Dispatch(trackGachaData);
            
            int currentCoin = view.coin;
            int currentTicket = view.ticket;
            // When the user still holds more coins than the view shows, the difference is charged
            // through HandleCoin and synced. In the example above, HandleCoin receives -100. Extra
            // tickets are simply set down to the view's count.
            if (user.coin > currentCoin)//buy 
            {
				pitaya.syncEcnomicLaw(user.HandleCoin(0, currentCoin - user.coin, 0), "Gacha", null);
            }
            if(user.gachaData.gachaTicket > currentTicket)
            {
				user.gachaData.gachaTicket = currentTicket;
            }
            // Fires RefreshCoin, which brings view.coin back in line with the charged user.coin.
            updateAppUI.Dispatch();
            if (isNewItem)
            {
                user.myPageData.newItem = gachItemID;
            }
            view.progressDelta = deltaCoinOrIndex;
            view.progressTotal = coinOrIndex;
            // Credit is increased only after progressTotal has taken the old value.
            user.gachaData.gachaCredit += deltaCoinOrIndex;
            ShowGachaEnd(avatarItem, itemName, isFirstGacha);
            RefreshScorePanel();
            missionDone.Dispatch(new MissionVO(9, 0, 1, false));
            saveUserdata.Dispatch(false);
        }

        private void RefreshCoin()
        {
            view.coin = user.coin;
        }

        /// <summary>
        /// While Japanese is active and pitaya reports an ongoing communication, this re-queues
        /// itself every 0.2 seconds on the main thread. It shows the result only once that check
        /// passes.
        /// </summary>
        private void ShowGachaEnd(IAvatarItem avatarItem, string itemName, bool isFirstGacha)
        {
			if(Language.IsJapanese && pitaya.isOnCommunication){
				Loom.QueueOnMainThread(()=>{
					ShowGachaEnd(avatarItem,itemName,isFirstGacha);
				},0.2f);
				return;
			}
			// A duplicate shows without a theme name or a close callback. A new item looks up and
			// localizes its avatar's theme, and its callback sends the close_gacha tutorial step
			// only on a first gacha.
			if (!isNewItem)
			{
				view.RefreshGachaEnd(true, avatarItem, itemName, false, avatarID, avatarItem.item_des,string.Empty, null);
        }
        else
        {
				IThemeLevel themeLevel = themeLevelList.getThemeByID(characterInfoList.GetCharacterByID(avatarID).themeID);
				themeLevel.themeName = localizationService.GetText(themeLevel.themeName_key);
				view.RefreshGachaEnd(false, avatarItem, itemName, isNewAvatar, avatarID, avatarItem.item_des, themeLevel.themeName,()=>{
					if (isFirstGacha)
					{
						commonTutorialSignal.Dispatch("close_gacha");
					}
					isFirstGacha = false;
				});

			}
        }

        /// <summary>
        /// Adds score_up, skill_up and speed_up over every buff of every item the user owns for the
        /// avatar. It then overwrites the given view list in place with [score, skill, speed].
        /// Example: items with buffs (10,0,1) and (5,2,0) give [15,2,1].
        /// </summary>
        private void CaculateScoreUp(int avatarID, List<int> scoreUp)
        {
            List<int> itemIDs = user.avatarData.GetItemIDOfAvatar(avatarID);
            List<IAvatarItem> items = avatarItemDic.GetAvatarGotItems(itemIDs);
            IBuff tmpBuff = null;
            int score = 0;
            int skill = 0;
            int speed = 0;
            for (int i = 0; i < items.Count; i++)
            {
                List<int> buffs = items[i].GetBuffList();
                for (int j = 0; j < buffs.Count; j++)
                {
                    tmpBuff = buffDic.getBuffById(buffs[j]);
                    score += tmpBuff.score_up;
                    skill += tmpBuff.skill_up;
                    speed += tmpBuff.speed_up;
                }
            }

            scoreUp.Clear();
            scoreUp.Add(score);
            scoreUp.Add(skill);
            scoreUp.Add(speed);
        }

        /// <summary>
        /// The pool is chosen in order, and each later rule overrides the earlier one:
        /// gacha_pool_index_1 by default, gacha_pool_index_60 once maxLevelIndex reaches
        /// gacha_pool_open_60, and pool 1000 whenever either rate-up activity is active.
        /// </summary>
        public override void RefreshView()
        {
			audioService.Play(AudioId.MenuAppearance, true);
            view.avatarAnimationList = avatarAnimationList;
            user.gachaData.currentGachaPoolID = settings.gacha_pool_index_1;

            if (user.maxLevelIndex >= settings.gacha_pool_open_60)
            {
                user.gachaData.currentGachaPoolID = settings.gacha_pool_index_60;
            }

			//rateUp活动的卡池鍵固定為1000
			if(activity.rateUpAvatar > 0 || activity.rateUpTheme > 0)
			{
				user.gachaData.currentGachaPoolID = 1000;
			}

            // Must run after the pool ID is settled, because it checks the items of that pool.
            hasNew = user.gachaData.HasNewItemOfPool(gachaItemDic.GetGachaItemsByPoolID(user.gachaData.currentGachaPoolID));
            view.coin = user.coin;
            view.ticket = user.gachaData.gachaTicket;
            view.ticket_cost = pricing.gachaTicketCost;
			view.ticket_cost_str = localizationService.GetText("gacha_ticket_num", view.ticket_cost.ToString());

			// The discounted coin price applies only while the discount activity is on and the
			// pool still has new items. originCost always keeps the undiscounted price for
			// display.
			view.cost = activity.discountGacha && hasNew ? pricing.gachaCoinCostDiscount : pricing.gachaCoinCost;
			view.originCost = pricing.gachaCoinCost;

            view.RefreshProgressBar(user.gachaData.gachaCredit, 0);
            isNewItem = false;
            isNewAvatar = false;

            view.Refresh();

            //检查进度条
            CheckGachaProgress();

            // The open counter is incremented only when the tracking service holds persistent
            // data.
            if (trackingService.persistentData != null)
            {
                trackingService.persistentData.data.gachaOpenNum++;
            }

            // Credit-up and rate-up values are passed to the view only while the pool still has
            // new items, and are zero or false otherwise.
            view.SetActivity(activity.creditUp && hasNew, hasNew ? activity.rateUpAvatar : 0, hasNew ? activity.rateUpTheme : 0);
        }

        /// <summary>
        /// 檢查進度條，如果進度大於等於100的話，進行兌換，否則根據進度條設定進度並設置按鈕狀態
        /// </summary>
        private bool CheckGachaProgress()
        {
            if (user.gachaData.gachaCredit >= 100)
            {
                List<int> hasItemIDs = user.gachaData.GetAllItems();
                //當前卡池裡沒有獲得的角色
                List<int> allCanGetItems = gachaItemDic.GetGachaRandomItemsExclude(user.gachaData.currentGachaPoolID, hasItemIDs);
                if (allCanGetItems.Count <= 0)
                {
                    return false;
                }
                else
                {
                    List<IAvatarItem> allCanGetAvatarItem = avatarItemDic.GetAvatarGotItems(allCanGetItems);
                    IAvatarItem[] allAvatarItems = allCanGetAvatarItem.ToArray();
                    Array.Sort(allAvatarItems, new CompareItemAvatar());
                    view.RefreshCreditExchange(allAvatarItems, isNewItem, isNewAvatar);
                    return true;
                }
            }

            view.RefreshProgressBar(user.gachaData.gachaCredit, 0);
            view.SetState(0, null);
            isNewItem = false;
            isNewAvatar = false;

            return false;
        }

        /// <summary>
        /// The avatar is fully collected when its mini is owned and the user holds as many of its
        /// items as the character lists. Example: a character with 5 items counts as complete once
        /// the mini and all 5 items are owned.
        /// </summary>
        private void RefreshScorePanel()
        {
            ICharacterInfo character = characterInfoList.GetCharacterByID(avatarID);
            List<int> items = user.avatarData.GetItemIDOfAvatar(avatarID);
            bool isAvatarGotFully = user.miniLevelData.isMapMiniGot(character.miniChar) && character.getItemsID().Count == items.Count;
            bool hasEnoughCredits = user.gachaData.gachaCredit >= 100;
            view.RefreshAvatarScorePanel(isNewItem, isNewAvatar, hasEnoughCredits, isAvatarGotFully);
        }

        private void OnCancel()
        {
            refreshGachaTipSignal.Dispatch();
            managedViewEvent.Dispatch("!Cancel");
        }

        /// <summary>
        /// The shared confirm context must be filled before !ShowCommonView is dispatched. Its
        /// callback clears buyCoinEnvironment.completeHandler and then opens the add-coin view.
        /// </summary>
        private void OnCoinShop()
        {
            commonConfirmContext.descLabel = localizationService.GetText("code_noenough_coin");
            commonConfirmContext.icon = "hud_c_icon";
            commonConfirmContext.num = 0;
            commonConfirmContext.state = 2;
            commonConfirmContext.callback = () =>
            {
                buyCoinEnvironment.completeHandler = null;
                managedViewEvent.Dispatch("!AddCoin");
            };
            managedViewEvent.Dispatch("!ShowCommonView");
        }

        /// <summary>
        /// Shows the same shared dialog as OnCoinShop, but with the ticket text and icon and a
        /// callback that does nothing.
        /// </summary>
        private void OutOfTicket()
        {
            commonConfirmContext.descLabel = localizationService.GetText("code_noenough_ticket");
            commonConfirmContext.icon = "gacha_ticket";
            commonConfirmContext.num = 0;
            commonConfirmContext.state = 2;
            commonConfirmContext.callback = () =>
            {
            };
            managedViewEvent.Dispatch("!ShowCommonView");
        }

        /// <summary>
        /// A single-item version of CaculateScoreUp that returns three localized lines such as "…:
        /// +15". It returns an empty list when the ID is unknown.
        /// </summary>
        private List<string> GetScoreUp(int itemID)
        {
            List<string> strs = new List<string>();
            IAvatarItem item = avatarItemDic.GetAvatarItemByID(itemID);
            if (item == null)
            {
                return strs;
            }
            IBuff tmpBuff = null;
            int score = 0;
            int skill = 0;
            int speed = 0;
            List<int> buffs = item.GetBuffList();
            for (int j = 0; j < buffs.Count; j++)
            {
                tmpBuff = buffDic.getBuffById(buffs[j]);
                score += tmpBuff.score_up;
                skill += tmpBuff.skill_up;
                speed += tmpBuff.speed_up;
            }
            strs.Add(localizationService.GetText("avatarscreen_normal_score") + ": +" + score);
            strs.Add(localizationService.GetText("avatarscreen_skill_score") + ": +" + skill);
            strs.Add(localizationService.GetText("avatarscreen_skill_charge") + ": +" + speed);
            return strs;
        }

        /// <summary>
        /// The tip text comes from the item's name, its avatar's theme and that item's own buff
        /// sums, and is placed at the slot index the view passed in.
        /// </summary>
        private void OnClickItemTip(int id, int index)
        {
            IAvatarItem item = avatarItemDic.GetAvatarItemByID(id);
            string itemName = localizationService.GetText(item.item_name);
            IThemeLevel theme = themeLevelList.getThemeByID(characterInfoList.GetCharacterByID(item.GetAvatarID()).themeID);
            string themeName = localizationService.GetText(theme.themeName_key);
            List<string> scoreUps = GetScoreUp(id);

            view.ShowItemTip(index, itemName, themeName, scoreUps, item.GetAvatarID());
        }

        /// <summary>
        /// Spends all credit: it sets credit to 0 rather than subtracting 100, and zeroes the
        /// view's progress values. It then records the item, updates scores and shows the result in
        /// the same order as OnGachaDone. Unlike OnGachaDone, it sends no tracking or mission
        /// signal and adds no credit.
        /// </summary>
        private void OnCreditExchange(int id)
        {
            int costProgress = user.gachaData.gachaCredit;
            user.gachaData.gachaCredit = 0;
            view.progressDelta = 0;
            view.progressTotal = 0;

            isNewItem = user.gachaData.IsNewItem(id);
            user.gachaData.AddGachaItemOfPool(user.gachaData.currentGachaPoolID, id);

            IAvatarItem avatarItem = avatarItemDic.GetAvatarItemByID(id);
            avatarID = avatarItem.GetAvatarID();
            CaculateScoreUp(avatarID, view.oldScoreLevel);

            OnRefreshAvatar("idle");

            avatarItem.item_des = localizationService.GetText(avatarItem.item_des_key);
            isNewAvatar = IsGachaNewAvatar(avatarItem.GetAvatarID());
            string itemName = localizationService.GetText("gacha_get_new", avatarItem.item_name);

            updateGachaData.Dispatch();
            CaculateScoreUp(avatarID, view.newScoreLevel);
            if (isNewAvatar)
            {
                getNewAvatarSignal.Dispatch(avatarID);
                uiState.avatarState.getNewAvatarID = avatarID;
                
            }
            if (!isNewItem)
            {
                view.RefreshGachaEnd(true, avatarItem, itemName, false, avatarID, avatarItem.item_des,string.Empty, null);
            }
            else
            {
                IThemeLevel themeLevel = themeLevelList.getThemeByID(characterInfoList.GetCharacterByID(avatarItem.GetAvatarID()).themeID);
                themeLevel.themeName = localizationService.GetText(themeLevel.themeName_key);
                view.RefreshGachaEnd(false, avatarItem, itemName, isNewAvatar, avatarID, avatarItem.item_des, themeLevel.themeName,null);
            }
            saveUserdata.Dispatch(false);
            RefreshScorePanel();
        }

        private void CheckHasNewItem()
        { 
            // A local variable that hides the field, so the hasNew field keeps the value from
            // RefreshView. The view is told to show its sell-up state only when the pool has no
            // new items.
            var hasNew = user.gachaData.HasNewItemOfPool(gachaItemDic.GetGachaItemsByPoolID(user.gachaData.currentGachaPoolID));
            view.SetSellUp(!hasNew);
        }

        /// <summary>
        /// Builds the avatar from the current avatarID field, the user's items for it and its mini,
        /// with an animation of the requested type. It also localizes the theme name and stores it
        /// on the view.
        /// </summary>
        private void OnRefreshAvatar(string animtionType)
        {
            ICharacterInfo character = characterInfoList.GetCharacterByID(avatarID);
            List<int> items = user.avatarData.GetItemIDOfAvatar(avatarID);
            int miniID = user.miniLevelData.GetMiniIDByAvatar(character);
            IAvatarAnimation animation = avatarAnimations.GetAnimationOfType(avatarID, items, miniID, animtionType);
            view.RefreshAvatar(character, items, miniID, animation);
            IThemeLevel theme = themeLevelList.getThemeByID(character.themeID);
            theme.themeName = localizationService.GetText(theme.themeName_key);
            view.themeName = theme.themeName;
        }

        private void OnRefreshScoreUp()
        {
            view.RefreshScoreUp(view.oldScoreLevel, view.newScoreLevel);
        }

        private void OnCheckCreditExchange()
        {
            CheckGachaProgress();
        }
    }

    /// <summary>
    /// Orders items by avatar ID minus the integer value of the avatar type, and Math.Sign narrows
    /// the result to -1, 0 or 1. Example: ID 105 with type 5 gives 100 and ID 203 with type 3 gives
    /// 200, so the first item sorts before the second.
    /// </summary>
    public class CompareItemAvatar : IComparer<IAvatarItem>
    {
        public int Compare(IAvatarItem a, IAvatarItem b)
        {
            int head_a = a.GetAvatarID() - (int)a.GetAvatarType();
            int head_b = b.GetAvatarID() - (int)b.GetAvatarType();
            return (int)Math.Sign(head_a - head_b);
        }
    }

}
