/*
 * Main avatar screen contract. It raises events for tabs, navigation, fighting, gacha, mini
 * characters, showing an avatar, quitting and score-up requests. It is refreshed through many
 * methods that take avatars, items, skills, animations and localization.
 */
using System;
using System.Collections.Generic;

namespace Alsanor.Hex4 {

    public interface IAvatarView : IWireableView {

        event Action<int> onTabChange;

        event Action onBack;

        event Action onFight;

        event Action onCancel;

        event Action onGacha;

        event Action<IMiniChar> onGetMiniChar;

        event Action<int> onRefreshShowAvatar;

        event Action onApplicationQuit;

        /// <summary>
        /// Carries an int and a List&lt;int&gt; together.
        /// </summary>
        event Action<int, List<int>> onGetScoreUp;

        void RefreshShowAvatar(ICharacterInfo avatar, List<int> items, int miniID, IAvatarAnimation animation, bool isFullSet);

        /// <summary>
        /// Items arrive paired with a bool, the same shape that IAvatarItemDic.GetAvatarItemState
        /// returns, together with the new item id, whether the mini is got, and the buff list.
        /// </summary>
        void RefreshShowAvatarDetail(ICharacterInfo avatar, ISkill avatarSkill, List<KeyValuePair<IAvatarItem, bool>> items, ILocalizationService localService,
            int newItemID, bool isGotMini, List<IBuff> buffs);

        void RefreshMiniAvatar(IMiniChar miniChar, ISkill skill, bool isMiniGot);

        /// <summary>
        /// Takes each avatar paired with a bool, item and animation maps keyed by int, the selected
        /// avatar, a skill, and a list of ints for got minis.
        /// </summary>
        void RefreshAvatars(
            IList<KeyValuePair<ICharacterInfo, bool>> avatars,
            Dictionary<int, List<IAvatarItem>> avatar_items_map,
            Dictionary<int, IAvatarAnimation> avatar_animation_map,
            int selectAvatar,
            ISkill skill,
            List<int> isGotMini);

        void RefreshFightBtn(bool canFight);

        void RefreshAvatarTabBar(int currentAvatarType, List<ICharacterInfo> nakedAvatars, List<int> openAavatarTypes);

        void RefreshRecommandAvatarView(int currentAvatarType, int recommdAvatarType);

        void RefreshAvatarTabBarActive(int activeAvatar, int currentTabAvatar);

        void RefreshAvatarTabBarNew (int newAvatarType);

        void UnlockEntry(IUnlockConfigList config, int curr_level);

        void SetState(int state);

        void SetMiniAnimation(int miniID, bool state);

        void SetScoreUp(int total, int normal, int skill, int charge);
        
        void CleanGAF();

        void SetAvatarName(string name, string theme);
    }
}
