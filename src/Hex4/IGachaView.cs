/*
 * Declares the gacha screen view. Callers set its coin, ticket and cost values, progress, new-item
 * flags and theme name. They then drive it through SetState, RefreshGachaEnd,
 * RefreshCreditExchange, RefreshAvatar and the score refreshes. The view raises events for cancel,
 * a finished draw, the coin shop, credit exchange, item tips, running out of tickets and refresh
 * requests. It also receives its animation list and audio service as properties.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Hex4
{
	public interface IGachaView : IWireableView
	{
		event Action onCancel;
		event Action<bool> onGachaDone;
		event Action onCoinShop;
		event Action<int> onCreditExchange;
		event Action<int,int> onClickItemTip;
		event Action checkHasNewItem;
		event Action outOfTicket;
		event Action<string> onRefreshAvatar;
		event Action onRefreshScoreUp;
		event Action onCheckCreditExchange;

		void RefreshGachaEnd(bool isExist,IAvatarItem item, string itemName, bool isNewAvatar, int avatarID, string itemDesc,string newAvatarThemeName,Action doneCbk = null);
		void RefreshCreditExchange(IAvatarItem[] items, bool isNewItem, bool isNewAvatar);
		int coin { get; set;}
		int ticket{ get; set;}
		int ticket_cost{ get; set;}
		string ticket_cost_str{ get; set;}
		int cost{ get; set;}
		int originCost{get;set;}
		bool isCurrencyGacha { get; set;}
		int progressTotal{ get; set;}
		int progressDelta{ get; set;}
		bool isNewItem { get; set;}
		bool isNewAvatar { get; set; }
		IAvatarAnimationList avatarAnimationList { get; set;}
		IAudioService audioService{ get; set;}

		void RefreshProgressBar(int total, int delta);

		void SetState(int state, Action doneAction);
		void SetSellUp(bool all_out);

		void RefreshAvatar(ICharacterInfo avatar,List<int> items,int miniID,IAvatarAnimation animation);


		/// <summary>
		/// Takes the old and new score level lists, which the view also exposes as oldScoreLevel
		/// and newScoreLevel.
		/// </summary>
		void RefreshScoreUp(List<int> oldlevel,List<int> newLevel);
		void RefreshAvatarScorePanel(bool isNewItem,bool isNewAvatar,bool isDelayShowExchange,bool isFullset);
		List<int> oldScoreLevel { get; set;}
		List<int> newScoreLevel { get; set;}

		string themeName{ set;}
		void SetActivity(bool creditUp,int rateUpAvatar, int rateUpTheme);
		void ShowItemTip(int index,string itemName,string themeName,List<string> scoreUp,int avatar_id);
	}
}
