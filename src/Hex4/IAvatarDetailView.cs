/*
 * Avatar detail view contract: it raises cancel, previous, next and two selection events, and is
 * refreshed with an avatar, its items, an animation, a mini character and button states.
 */
using System;

namespace Alsanor.Hex4 {

    public interface IAvatarDetailView : IWireableView {

        event Action onCancel;

        event Action<IMiniChar> onGetMiniChar;

        event Action<int> onRefreshShowAvatar;

        event Action onPre;

        event Action onNext;

        void RefreshShowAvatar(ICharacterInfo avatar, System.Collections.Generic.List<IAvatarItem> items, IAvatarAnimation animation);

        /// <summary>
        /// Here each IAvatarItem is paired with a bool, unlike RefreshShowAvatar, which takes plain
        /// items.
        /// </summary>
        void RefreshShowAvatarDetail(ICharacterInfo avatar, System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<IAvatarItem, bool>> items);

        void RefreshMiniAvatar(IMiniChar miniChar, ISkill skill, bool isAvaliable, bool isMiniGot);

        void RefreshBtns(bool pre, bool next);
    }
}
