/*
 * Drives the avatar screen's display: the scrolling avatar grid, the tab bar of avatar types, the
 * large preview of the chosen avatar, its skill and item tiles, and the mini-character tile. Data
 * arrives through the Refresh methods, which rebuild or restyle Unity objects; input arrives
 * through the public On handlers, which restyle locally and then raise the matching events for a
 * listener. Grid entries and tabs are tied to ids through their GameObject names, which are parsed
 * back with Int32.Parse. The handlers raise events directly, so each event expects a subscriber
 * before its handler fires.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityDebug = UnityEngine.Debug;

namespace Alsanor.Hex4
{
	public class AvatarView : WireableView,IAvatarView
	{
		public event Action<int> onTabChange;
        public event Action onBack;
        public event Action onFight;
        public event Action onCancel;
        public event Action onGacha;
		public event Action<IMiniChar> onGetMiniChar;
		public event Action<int> onRefreshShowAvatar;
		public event Action onApplicationQuit;
        /// <summary>
        /// Raised with an item id and an empty list for the handler to fill; OnSelectIem reads the
        /// list back afterwards.
        /// </summary>
        public event Action<int, List<int>> onGetScoreUp;

        public GameObject avatarShowContainer;
        public HorizontalGrid avatarGrid;
		public UIButton fightBtn;
		public GameObject recommondAvatarTip;

        public AvatarTab[] avatarTabBar;
        public UITexture bgTexture;

        public AvatarItemUnit[] avatarItems;
		public MiniAvatarItemUnit miniItem;

		public GameObject avatarCache;

        public UILabel avatarSkillDesc;
        public UILabel avatarSkillName;
        public UISprite avatarSkillIcon;
        public AvatarTip avatarTip;

		public GameObject gotSkillTip;
		public GameObject notGotSkillTip;

        public UILabel scoreUp;
        public UILabel normalScoreUp;
        public UILabel skillScoreUp;
        public UILabel chargeSpeedUp;

        public Animator skillDetailAnimator;
        public GameObject skillDetailBtn;

        public UILabel avatarName;

		/// <summary>
		/// Set by UnlockEntry and passed to every item tip, telling it whether the gacha entry is
		/// open at the player's level.
		/// </summary>
		private bool canGacha;
        /// <summary>
        /// Id of the avatar last built by RefreshShowAvatar; OnSelectAvatar compares against it to
        /// decide whether the open tip belongs to another avatar.
        /// </summary>
        private int currentShowAvatarID = 0;
        /// <summary>
        /// This offset and scale apply only to the full-set Spine prefab in AddAvatarMaxTo;
        /// orderInLayer sets that prefab's renderer sorting order.
        /// </summary>
        public Vector3 maxAniScale;
        public Vector3 maxAniOffset;
        public int orderInLayer;

         /// <summary>
         /// The total is shown as a bare number and the three parts with an LV prefix, so
         /// SetScoreUp(120, 3, 2, 1) shows 120, LV3, LV2 and LV1.
         /// </summary>
         public void SetScoreUp(int total,int normal,int skill,int charge)
        {
            string lv = "LV";
            scoreUp.text = total.ToString();
            normalScoreUp.text = lv +  normal;
            skillScoreUp.text = lv +  skill;
            chargeSpeedUp.text = lv+  charge;
        }

		public void OnShowSkillDetail()
		{
			// Input is locked before the animator state flips, and the button is only mirrored
			// after the 0.5 second wait inside DelayDetailBtn.
			NGUIMask.CurrentInstance.LockUI(0.8f);
			int state = skillDetailAnimator.GetInteger("state");
			StartCoroutine(DelayDetailBtn(state));
		}

		/// <summary>
		/// Toggles the detail animator between states 1 and 2: from 1 it moves to 2 and then
		/// restores the button to normal scale; from any other state it moves to 1 and then mirrors
		/// the button with an x scale of -1.
		/// </summary>
		private IEnumerator DelayDetailBtn(int state)
		{
            if (state == 1)
            {
                skillDetailAnimator.SetInteger("state", 2);
                yield return new WaitForSeconds(0.5f);
				skillDetailBtn.transform.localScale = new Vector3(1,1,1);
            }
            else
            {
                skillDetailAnimator.SetInteger("state", 1);
                yield return new WaitForSeconds(0.5f);
				skillDetailBtn.transform.localScale = new Vector3(-1, 1, 1);
            }
		}

		public void SetState(int state)
		{

		}

		public void CleanGAF()
		{
			ResourcesReloadManager.RemoveAllGafMovies(avatarShowContainer);
		}

        /// <summary>
        /// Tears down the old preview first, removing GAF movies and then all container children,
        /// so the container holds just the new avatar. A full set uses the Spine max prefab;
        /// otherwise a frame animation is assembled from the equipped item ids and the mini id.
        /// </summary>
        public void RefreshShowAvatar(
            ICharacterInfo avatar, 
            List<int> items,
            int miniID,
            IAvatarAnimation animation,
            bool isFullSet
        )
        {
			CleanGAF();
            NGUITools.DestroyChildren(avatarShowContainer.transform);
            if (isFullSet)
            {
                AddAvatarMaxTo(avatar.id, avatarShowContainer.transform);
            }
            else
            {
                AddAvatarTo(avatar.id, items, animation, avatarShowContainer.transform, new Vector3(1, 1, 1),miniID);
            }
            currentShowAvatarID = avatar.id;
        }


        /// <summary>
        /// Instantiates the base prefab, lets the animation data build layered frames for the given
        /// items and mini id, and hands them to its FrameAnimation before parenting and showing it;
        /// the object is named with the avatar id.
        /// </summary>
        private void AddAvatarTo(int avatarID,List<int> items, IAvatarAnimation animation, Transform parent, Vector3 scale,int miniID)
        {
			GameObject avatar = GetAvatarByID(avatarID);
			FrameAnimation frame = avatar.GetComponent<FrameAnimation>();
            var avatarAnimation = animation;

            Dictionary<int, IAnimationLayer> animationDice = avatarAnimation.GetFrameAnimation(items,miniID);
            frame.SetAnimationLayer(animationDice,70,true);

            avatar.transform.SetParent(parent);
            avatar.transform.localPosition = Vector3.zero;
            avatar.transform.localScale = scale;
            avatar.gameObject.SetActive(true);
            avatar.name = avatarID+"";

            // The background index is the last three digits of the id, raised to at least 1: id
            // 2005 loads AvatarBG/5 and id 3000 loads AvatarBG/1.
            int bgNumber = Mathf.Max(1, avatarID%1000);
            NGUITools.LoadNGUITexture("AvatarBG/" + bgNumber, bgTexture);
        }

        private void AddAvatarMaxTo(int avatarID, Transform parent)
        {
            string path = "Prefabs/Avatar/" + avatarID + "_max";
            GameObject global = Resources.Load(path) as GameObject;
            // Without a _max prefab the method returns before touching the container or the
            // background, so after RefreshShowAvatar's cleanup the preview stays empty.
            if (global == null) { return; }
            GameObject avatar = UnityEngine.Object.Instantiate(global);
            avatar.transform.SetParent(parent);
            avatar.transform.localPosition = maxAniOffset;
            avatar.transform.localScale = maxAniScale;
            avatar.gameObject.SetActive(true);
            avatar.name = avatarID + "";
            Spine.Unity.SkeletonAnimation anim = avatar.GetComponent<Spine.Unity.SkeletonAnimation>();
            MeshRenderer render = avatar.GetComponent<MeshRenderer>();
            // The sorting order decides how the Spine mesh layers against other renderers; the
            // normal animation then loops on track 0.
            render.sortingOrder = orderInLayer;
            anim.state.SetAnimation(0,"normal",true);
            int bgNumber = Mathf.Max(1, avatarID % 1000);
            NGUITools.LoadNGUITexture("AvatarBG/" + bgNumber, bgTexture);
        }

        private GameObject GetAvatarByID(int id)
        {
			string path = "Prefabs/Avatar/"+id;
			GameObject global = Resources.Load(path) as GameObject;
            GameObject avatar = UnityEngine.Object.Instantiate(global);
            return avatar;
        }

		public void RefreshShowAvatarDetail(
			ICharacterInfo avatarInfo,
			ISkill avatarSkill,
			List<KeyValuePair<IAvatarItem, bool>> items,
			ILocalizationService localService,
			int newItemID,
			bool isGotMini,
			List<IBuff> buffs
        )
        {
            avatarSkillIcon.spriteName = avatarSkill.icon;
			avatarSkillDesc.text = avatarSkill.detail;
			avatarSkillName.text = avatarSkill.name;
            // The localized description is written back onto avatarInfo, so the info object
            // carries it after this call.
            avatarInfo.desc = localService.GetText(avatarInfo.desc_key);
            RefreshItems(avatarInfo, items, avatarItems, localService, newItemID, buffs);
            // Exactly one of the two skill tip objects ends up active, chosen by whether the mini
            // character is owned.
            RefreshSkillState(isGotMini);
		}

		private void RefreshSkillState(bool isGotMini)
		{
			if (isGotMini)
			{
				gotSkillTip.SetActive(true);
				notGotSkillTip.SetActive(false);
			}
			else
			{
				gotSkillTip.SetActive(false);
				notGotSkillTip.SetActive(true);
			}
		}

		/// <summary>
		/// Shows or hides every item slot together depending on whether items is empty, then fills
		/// slot i from items[i] and buffs[i], so avatarItemsParam and buffs must be at least as
		/// long as items. Owned items get the second Set flag true, and only the owned item whose
		/// id equals newItemID also gets the third flag. Slots past items.Count stay active with
		/// their earlier contents.
		/// </summary>
		private void RefreshItems(
			ICharacterInfo avatarInfo, 
		    List<KeyValuePair<IAvatarItem, bool>> items, 
			AvatarItemUnit[] avatarItemsParam,
		    ILocalizationService localService,  
		    int newItemID,
		    List<IBuff> buffs
        )
        {
            if (items.Count == 0)
            {
                for (int i = 0; i < avatarItemsParam.Length; i++)
                {
                    GameObject itemObject = avatarItemsParam[i].gameObject;
                    itemObject.SetActive(false);
                }
            }
            else
            {
                for (int i = 0; i < avatarItemsParam.Length; i++)
                {
                    GameObject itemObject = avatarItemsParam[i].gameObject;
                    itemObject.SetActive(true);
                }
            }
			for (int i = 0; i < items.Count; i++)
			{
				KeyValuePair<IAvatarItem, bool> item = items[i];
				IAvatarItem avatarItem = item.Key;
				AvatarItemUnit iconItem = avatarItemsParam[i];

                // Localizes the item description onto the item object before the tip copies it.
                avatarItem.item_des = localService.GetText(avatarItem.item_des_key);
				IBuff buff = buffs[i];
				if (item.Value)
				{
					if (avatarItem.id == newItemID)
					{
						iconItem.Set(avatarItem.icon_name, true, true);
                    }
                    else
                    {
                        iconItem.Set(avatarItem.icon_name, true, false);
                    }
                    // The last tip argument is 0 for item slots and 1 for the mini slot in
                    // RefreshMiniAvatar; OnSelectIem requests score increases only for type 0.
                    iconItem.SetTipInfo(avatarItem.id, avatarItem.item_name, buff.buff_desc,avatarItem.item_des, avatarItem.icon_name, true, 0);
				}
				else
				{
					iconItem.Set(avatarItem.icon_name, false, false);
                    iconItem.SetTipInfo(avatarItem.id, avatarItem.item_name, buff.buff_desc, avatarItem.item_des, avatarItem.icon_name, false, 0);
				}

			}
		}

		public void RefreshMiniAvatar(IMiniChar miniCharParam, ISkill skill, bool isMiniGotParam)
		{
			if (isMiniGotParam)
			{
				miniItem.Set(miniCharParam.icon, true, false);
				miniItem.SetTipInfo(miniCharParam.id, miniCharParam.minichar_name, miniCharParam.detail,miniCharParam.story_desc, miniCharParam.icon, true, 1);
			}
			else
			{
				miniItem.Set(miniCharParam.icon, false, false);
				miniItem.SetTipInfo(miniCharParam.id, miniCharParam.minichar_name, miniCharParam.detail, miniCharParam.story_desc, miniCharParam.icon,false, 1);
			}
			// The skill icon follows ownership, while the tip receives the inverse of
			// isMiniGotParam as its last flag.
			miniItem.SetSkillIcon(skill.icon, isMiniGotParam);
			avatarTip.SetSkill(skill.name, skill.icon, !isMiniGotParam);
		}

        public void RefreshFightBtn(bool value)
        {
            // Besides enabling or disabling the button, the sprite is tinted half grey when off
            // and white when on.
            fightBtn.enabled = value;
            UISprite fightImage = fightBtn.GetComponent<UISprite>();
            if (value)
            {
                fightImage.color = new Color(1,1,1);
            }
            else
            {
                 fightImage.color = new Color(0.5f, 0.5f, 0.5f);
            }
        }

        /// <summary>
        /// Rebuilds the grid from scratch. Entries flagged true are unlocked: they show the theme
        /// name, use the avatar id as the icon name when avatar_items_map holds items for them and
        /// default_icon otherwise, and show items plus isGotMini[i] as their count. Entries flagged
        /// false show ??? with the id_shadow icon and are disabled. avatar_items_map needs a key
        /// for each unlocked avatar, and isGotMini is indexed in step with avatars.
        /// </summary>
        public void RefreshAvatars(
            IList<KeyValuePair<ICharacterInfo, bool>> avatars,
			Dictionary<int, List<IAvatarItem>> avatar_items_map,
			Dictionary<int, IAvatarAnimation> avatar_animation_map,
			int selectAvatar,
            ISkill skill,
            List<int> isGotMini
        )
		{
			avatarGrid.RemoveAllChild();
            int scrollID = 0;

			for (int i = 0; i < avatars.Count; i++)
			{
				
				 KeyValuePair<ICharacterInfo, bool> itemObj = avatars[i];
				ICharacterInfo avatar = itemObj.Key;
				// The child is named with the avatar id; RefreshAvatarState and OnSelectAvatar
				// parse that name back.
				GameObject avatarGameObject = avatarGrid.AddChild(avatarCache, avatar.id + "");
				avatarGameObject.SetActive(true);
				AvatarContainer avatarContainer = avatarGameObject.GetComponent<AvatarContainer>();
				
                if (itemObj.Value)
                {
					List<IAvatarItem> items = avatar_items_map[avatar.id];
					if (items.Count > 0)
					{
						avatarContainer.SetAvatar(avatar.themeName, avatar.id + "", skill.icon, avatar.themeID);
					}
					else
					{
						avatarContainer.SetAvatar(avatar.themeName, avatar.default_icon + "", skill.icon,avatar.themeID);
					}
                    if (itemObj.Key.id == selectAvatar)
                    {
						avatarContainer.SetState(AvatarContainer.AvatarState.Selected);
                        scrollID = i;
                    }
                    else
                    {
						avatarContainer.SetState(AvatarContainer.AvatarState.Normal);
                    }
                    avatarContainer.SetItemNum(items.Count + isGotMini[i]);
				}
				else
				{
					avatarContainer.SetAvatar("???", avatar.id +"_shadow" , null,avatar.themeID);
					avatarContainer.SetState(AvatarContainer.AvatarState.Disabled);
					avatarContainer.SetItemNum(0);
				}
			}
			// After resetting the scroll, the grid pages forward by half the selected index,
			// rounded down: a selection at index 5 gives two OnNext moves of 500 units each.
			avatarGrid.ReSetCenter();
            scrollID = scrollID / 2;
            for (int i = 0; i < scrollID; i++)
            {
                avatarGrid.OnNext();
            }
		}

        /// <summary>
        /// Moves the Selected highlight to the matching avatar and sets the other selectable ones
        /// to Normal; Disabled and None containers are left alone.
        /// </summary>
        private void RefreshAvatarState(int selectedAvatarID)
        {
            List<GameObject> children = avatarGrid.GetChildren();
            for (int i = 0; i < children.Count; i++)
            {
                GameObject child = children[i];
                AvatarContainer avatarContainer = child.GetComponent<AvatarContainer>();
				if (avatarContainer.GetState() == AvatarContainer.AvatarState.Disabled || avatarContainer.GetState() == AvatarContainer.AvatarState.None)
                {
                    continue;
                }
                else
                {
                    int avatarID = Int32.Parse(avatarContainer.name);
                    if (avatarID == selectedAvatarID)
                    {
						avatarContainer.SetState(AvatarContainer.AvatarState.Selected);
                    }
                    else
                    {
						avatarContainer.SetState(AvatarContainer.AvatarState.Normal);
                    }
                }
            }
        }

		/// <summary>
		/// Tab type ids come from the tabs' GameObject names. A null openAavatarTypes leaves lock
		/// states unchanged and a null nakedAvatars leaves labels unchanged, which OnAvatarTab uses
		/// to move only the selection; nakedAvatars is indexed by tab position, so it needs an
		/// entry for each tab.
		/// </summary>
		public void RefreshAvatarTabBar(int selectedID, List<ICharacterInfo> nakedAvatars, List<int> openAavatarTypes)
		{
			for (int i = 0; i < avatarTabBar.Length; i++)
			{
				AvatarTab tab = avatarTabBar[i];
				int tabID = Int32.Parse(tab.gameObject.name.Trim());
                if (openAavatarTypes != null)
                {
                    if (openAavatarTypes.Contains(tabID))
                    {
                        tab.SetTabState((int)AvatarTab.TabType.openTab);
                    }
                    else
                    {
                        tab.SetTabState((int)AvatarTab.TabType.lockedTab);
                    }
                }

                if (nakedAvatars != null)
                {
                    ICharacterInfo nakedInfo = nakedAvatars[i];
                    tab.Set(nakedInfo.avatar_name);
                }
			    
				if (tabID == selectedID)
				{
					tab.selected = true;
				}
				else
				{
					tab.selected = false;
				}
			}
		}

		/// <summary>
		/// Three cases: recommendation 0 clears all tab markers and hides the tip; a recommendation
		/// equal to the current type clears the markers but shows the tip; otherwise only the
		/// recommended tab is marked and the tip is hidden.
		/// </summary>
		public void RefreshRecommandAvatarView(int currentAvatarType,int recommdAvatarType)
		{
			if (recommdAvatarType == 0)
			{
                for (int i = 0; i < avatarTabBar.Length; i++)
                {
                    AvatarTab tab = avatarTabBar[i];
                    int tabID = Int32.Parse(tab.gameObject.name.Trim());
                    tab.SetRecommondState(false);
                }
				recommondAvatarTip.SetActive(false);
				return;
			}
			 if (currentAvatarType == recommdAvatarType)
            {
                for (int i = 0; i < avatarTabBar.Length; i++)
                {
                    AvatarTab tab = avatarTabBar[i];
                    int tabID = Int32.Parse(tab.gameObject.name.Trim());
                    tab.SetRecommondState(false);
                }
                recommondAvatarTip.SetActive(true);
                return;
            }

			for (int i = 0; i < avatarTabBar.Length; i++)
			{
				AvatarTab tab = avatarTabBar[i];
				int tabID = Int32.Parse(tab.gameObject.name.Trim());
                if (tabID == recommdAvatarType)
                {
					tab.SetRecommondState(true);
                }
                else
                {
					tab.SetRecommondState(false);
                }
			}
            recommondAvatarTip.SetActive(false);
		}

        /// <summary>
        /// Marks just the tab whose id equals newAvatarType as new and clears the rest; a type with
        /// no matching tab clears them all.
        /// </summary>
        public void RefreshAvatarTabBarNew(int newAvatarType)
        {
            for (int i = 0; i < avatarTabBar.Length; i++)
            {
                AvatarTab tab = avatarTabBar[i];
                int tabID = Int32.Parse(tab.gameObject.name.Trim());
                if (tabID == newAvatarType)
                {
                    tab.SetNewState(true);
                }
                else
                {
                    tab.SetNewState(false);
                }
            }
        }

		public void RefreshAvatarTabBarActive(int activeAvatarType, int currentAvatarType)
		{
			for (int i = 0; i < avatarTabBar.Length; i++)
			{
				AvatarTab tab = avatarTabBar[i];
				int tabID = Int32.Parse(tab.gameObject.name.Trim());
                // A tab is flagged active only while it is not the type being shown, so the flag
                // clears once the player switches to that type.
                if (tabID == activeAvatarType && activeAvatarType != currentAvatarType)
				{
					tab.SetActiveState(true);
				}
				else
				{
					tab.SetActiveState (false);	
				}
			}
		}

		 /// <summary>
		 /// Raises onBack, so Back leads to the back handler.
		 /// </summary>
		 public void OnBack()
        {
			// Input is locked before the event is raised through DelayInvoke; OnFight, OnCancel
			// and OnGacha follow the same pattern.
			NGUIMask.CurrentInstance.LockUI(1);
			StartCoroutine(DelayInvoke(() => {
				onBack();
            }, 0));
        }

		public void OnFight()
		{
			NGUIMask.CurrentInstance.LockUI(1);
			StartCoroutine(DelayInvoke(() => {
				onFight();
			}, 0));
		}

        /// <summary>
        /// Each tap plays the button sound. Picking a different avatar closes the open tip; only
        /// Normal or Selected containers then move the highlight and raise onRefreshShowAvatar, so
        /// taps on Disabled avatars go no further.
        /// </summary>
        public void OnSelectAvatar(AvatarContainer select)
        {
			DefaultButton.audioService.Play(AudioId.NeutralButtonReal, true);
            
			int avatarID = Int32.Parse(select.name);
            if (avatarID != currentShowAvatarID)
            {
                avatarTip.OnClose();
            }

			if (select.GetState() == AvatarContainer.AvatarState.Normal || select.GetState() == AvatarContainer.AvatarState.Selected)
			{
				RefreshAvatarState(avatarID);
				onRefreshShowAvatar(avatarID);
			}
			
        }

        public void OnSelectIem(AvatarItemUnit select)
        {
			DefaultButton.audioService.Play(AudioId.NeutralButtonReal, true);
            
            // Score increases are requested only for item tiles (type 0); the tip is then filled
            // for any tile, passing canGacha along.
            if (select.tpye == 0)
            {
                List<int> upList = new List<int>();
                onGetScoreUp(select.id, upList);
                avatarTip.SetScoreUp(upList);
            }
			avatarTip.Set(select.itemName, select.itemDetail, select.itemStory, select.itemIcon, select.isGotItem, select.index, select.tpye, canGacha);
		}

		public void OnCancel()
		{
			NGUIMask.CurrentInstance.LockUI(1);
			StartCoroutine(DelayInvoke(onCancel, 0));
		}
            
		public void OnGacha()
		{
			NGUIMask.CurrentInstance.LockUI(1);
			StartCoroutine(DelayInvoke(onGacha, 0));
		}

		/// <summary>
		/// Only open tabs react: the selection moves locally first, then onTabChange reports the
		/// tab's type id.
		/// </summary>
		public void OnAvatarTab(AvatarTab tab)
		{
			if (tab.currentState == (int)AvatarTab.TabType.openTab)
			{
				int tabID = Int32.Parse(tab.gameObject.name.Trim());
				RefreshAvatarTabBar(tabID, null, null);
				onTabChange(tabID);
			}
		}

		public void SetAvatarName(string name,string theme)
		{
			// Formats as the name followed by the theme in parentheses, so name A and theme B give
			// A(B).
			avatarName.text = string.Format("{0}({1})", name, theme);
		}

		public void UnlockEntry(IUnlockConfigList config, int curr_level)
		{
			// Gacha counts as open when its unlock level is at or below the current level, so
			// unlock level 10 at level 10 gives true.
			canGacha = config.GetUnlockLevel (UnlockEntryType.GachaEntry) <= curr_level;
		}

		void OnDestroy()
		{
			// Clears GAF movies under the whole view, not just the preview container, as the view
			// is destroyed.
			ResourcesReloadManager.RemoveAllGafMovies(gameObject);
		}

		public void SetMiniAnimation(int miniID, bool state)
		{
		}
	}
}
