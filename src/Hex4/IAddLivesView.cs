/*
 * Lives view contract: it raises cancel, buy and ask-friends events and is driven only through
 * write-only texts and a buyLivesEnabled flag.
 */
using System;

namespace Alsanor.Hex4 {
    public interface IAddLivesView : IWireableView {

        event Action onCancel;

        event Action onBuyLives;

        event Action onAskFriends;

        string titleText { set; }

        string buyLivesText { set; }

        string buttonBuyLivesText { set; }

        string refillLivesPriceText { set; }

        string askFriendsText { set; }

        string buttonAskFriendsText { set; }

        string nextLifeInText { set; }

        string nextLifeTimeText { set; }

        bool buyLivesEnabled { set; }
    }
}
