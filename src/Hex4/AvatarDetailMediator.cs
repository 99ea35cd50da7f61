/*
 * Tracks which avatar a detail screen shows and steps to the previous or next avatar in ascending
 * id order. OnPre, OnNext and RefreshBtns all rely on GetNeiborAvatar, which reads an id list from
 * user.avatarData and returns -1 when no neighbour exists. currentSelectAvatarID is the shared
 * state: SetAvatarID sets it, the step handlers advance it, and RefreshBtns follows each change so
 * the view's buttons match the new position.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Alsanor.Foundation.Json;

namespace Alsanor.Hex4
{
	using ICharacterDic = IListDictionary<int,ICharacterInfo>;
	using IThemeLevelDic = IListDictionary<string, IThemeLevel>;

	public class AvatarDetailMediator : ManagedMediator<IAvatarDetailView>
	{
		[Inject]
		public IUser user { get; set; }
		[Inject]
		public ICharacterInfoList characterInfoList { get; set; }
        [Inject]
        public IMiniCharDic miniCharDic { get; set; }
		[Inject]
		public IAvatarItemDic avatarItemDic { get; set; }
		[Inject]
		public ISkillDic skillDic { get; set; }
		[Inject]
		public IBuffDic buffDic { get; set; }
		[Inject]
		public SaveUserSignal saveUser { get; set; }
		[Inject]
		public ILocalizationService localizationService { get; set; }
		[Inject]
		public IAvatarAnimationList avatarAnimations { get; set; }
		[Inject]
		public IThemeLevelList themeList { get; set; }

        /// <summary>
        /// Starting point for every neighbour lookup made by the step handlers and RefreshBtns.
        /// </summary>
        private int currentSelectAvatarID;
        

		private void RefreshAvatar(int avatarID,bool refreshAvatars=false)
		{
		}

		private void SetAvatarThemeName(ICharacterInfo avatarInfo)
		{
			// Writes the theme name onto the character info itself, so later readers of themeName
			// see it.
			IThemeLevel currentTheme = themeList.getThemeByID(avatarInfo.themeID);
			avatarInfo.themeName = currentTheme.themeName;

		}

        /// <summary>
        /// True only for a non-empty list whose flags are all true: null or empty gives false, and
        /// a list such as [true, false] stops at the second entry.
        /// </summary>
        private bool IsMiniCharAvaliable(ICharacterInfo showAvatar, List<KeyValuePair<IAvatarItem, bool>> itemState)
        {
            if (itemState == null || itemState.Count == 0)
            {
                return false;
            }
            for (int i = 0; i < itemState.Count; i++)
            {
                KeyValuePair<IAvatarItem, bool> item = itemState[i];
                if (item.Value == false)
                {
                    return false;
                }
            }
            return true;
        }

        private void OnCancel()
        {
            audioService.Play(AudioId.NeutralButton, true);
            managedViewEvent.Dispatch("!Cancel");
        }

        private void OnPre()
        {
            int currentType = user.avatarData.GetAvatarType(currentSelectAvatarID);
            int preAvatarID = GetNeiborAvatar(currentSelectAvatarID, -1);
            if (preAvatarID > 0)
            {
                RefreshAvatar(preAvatarID,true);
                currentSelectAvatarID = preAvatarID;
                RefreshBtns();
            }
        }

        private void OnNext()
        {
            int currentType = user.avatarData.GetAvatarType(currentSelectAvatarID);
            int preAvatarID = GetNeiborAvatar(currentSelectAvatarID, 1);
            if (preAvatarID > 0)
            {
                currentSelectAvatarID = preAvatarID;
                RefreshAvatar(preAvatarID,true);
                RefreshBtns();
            }
        }

        private void RefreshBtns()
        {
            // A button is enabled only when a neighbour exists in that direction; with a single
            // avatar both stay off.
            bool preState = false, nextState = false;
            int preAvatarID = GetNeiborAvatar(currentSelectAvatarID, -1);
            int nextAvatarID = GetNeiborAvatar(currentSelectAvatarID, 1);
            if (preAvatarID > 0)
            {
                preState = true;
            }

            if (nextAvatarID > 0)
            {
                nextState = true;
            }
            view.RefreshBtns(preState, nextState);
        }

        /// <summary>
        /// For ids [3, 7, 9] and avatarID 7, direction 1 gives 9 and -1 gives 3; from 9, direction
        /// 1 runs off the end and gives -1, and direction 0 always gives -1.
        /// </summary>
        private int GetNeiborAvatar(int avatarID, int direction)
        {
            int targetID = -1;
            List<int> sameTypeAvatar = user.avatarData.GetAvatarIDOfType(avatarID);
            sameTypeAvatar.Sort();

            // An id missing from the list gives index -1, so a forward step returns the first id
            // and a backward step returns -1.
            int index = sameTypeAvatar.IndexOf(avatarID);
            if (direction > 0)
            {
                index++;
				if (index < sameTypeAvatar.Count)
                {
                    return sameTypeAvatar[index];
                }
            }
            else if (direction < 0)
            {
                index--;
				if (index >= 0)
                {
                    return sameTypeAvatar[index];
                }
            }
			return targetID;

        }

        private void SetAvatarID(int avatarID)
        {
            this.currentSelectAvatarID = avatarID;
        }
	}
}
