/*
 * Drives a page that shows a chosen background scene, item decorations placed on that scene's
 * slots, animated avatars, and a row of tantou avatars with a speech tip. Controllers fill the
 * public data properties (selectItems, allItemsOfBg, bgThums, currentBgID, newBg, newItem) and
 * listen to the events. Editing works on scratch copies (tmpSelectItems, tmpCurrentBgID). Saving a
 * real change copies them into the committed fields, sets isModified and raises onSave and
 * onTantou, while cancelling throws them away. SetBg must run before any call that touches
 * positionGrid, because it caches the grid of the loaded background.
 */
using Pitaya.Services;
using UnityEngine;
using GAF.Core;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

namespace Alsanor.Hex4 {
    public class MypageView : WireableView , IMypageView
    {
        /// <summary>
        /// AddAvatar shifts an animation spanning n slots right by X_OFFSET*(n-1)/2 in integer
        /// arithmetic, for example 200 for two slots and 400 for three.
        /// </summary>
        private const int X_OFFSET = 400;
        private const int Y_OFFSET = 100;
        /// <summary>
        /// The values double as indexes into uis, so that array must hold the main menu, item and
        /// background panels in this order.
        /// </summary>
        private enum UI_TYPE
        {
            MainMenu,
            ItemUI,
            BGUI
        }
        /// <summary>
        /// SetBg destroys this container's children before adding the new background, so it holds
        /// one background at a time.
        /// </summary>
        public GameObject bgContainer;
        /// <summary>
        /// GotoUI activates exactly one entry and GetUI returns one entry, both indexed by the cast
        /// UI_TYPE value.
        /// </summary>
        public GameObject[] uis;

        // tantou avatar on right-bottom
        public UIGrid tantouGrid;
        public GameObject tantouTip;
        public UILabel tantouTipLabel;
        /// <summary>
        /// Taken from the background prefab in SetBg and replaced whenever the background changes;
        /// item, avatar and slot operations all go through it.
        /// </summary>
        private PositionGrid positionGrid;

        /// <summary>
        /// SetItemNum reads the first item_upper_limit entries, so this array needs at least that
        /// many.
        /// </summary>
        public MypageIndex[] num_index_grid;
        /// <summary>
        /// OnClickItem shows this when the selection is full, and HideNumLimitTip hides it 2.5
        /// seconds later.
        /// </summary>
        public GameObject num_limit_tip;

        /// <summary>
        /// AddRecipeColliderBox clones this template under a slot; the MypageRecipeData on the
        /// clone decides which event OnClickRecipe raises.
        /// </summary>
        public GameObject recipeBoxCollider;

        /// <summary>
        /// Refresh lights this badge when newItem is positive.
        /// </summary>
        public NewTip itemEditBtn;
        public NewTip bgEditBtn;
        /// <summary>
        /// Cloned into avatarEffectPanel for each avatar placed without a recipe; the clone is
        /// named with the avatar id.
        /// </summary>
        public MypageAvatarEffect avatarEffectCollider;
        public GameObject avatarEffectPanel;
        public GameObject animationTest;
        // 手势控制
        [HideInInspector]  public bool IsFingerGestureOk = true;

        public event System.Action onBack;
        public event System.Action onSave;
        public event System.Action<SocialType> onShare;
        public event System.Action onRecipe;
        public event System.Action onTantou;
        public event System.Action<int> onChangeBg;
        public event System.Action<int> onClickRecipeAnimation;
        public event System.Action<int> onClickAvatarReward;
        public event System.Action onResetData;
        public event System.Action onGacha;
        public event System.Action onTestAnimation;
        /// <summary>
        /// Scratch selection while the item panel is open: it is filled from selectItems in
        /// DelayOnEditItem and changed by OnClickItem. It is copied back only by OnItemSave, when
        /// IsItemModify reports a difference, and it is cleared on both save and cancel.
        /// </summary>
        private List<int> tmpSelectItems = new List<int>();
        /// <summary>
        /// Maps an avatar id to the name of the slot it was first placed on, so SetAvatarAnimation
        /// can reuse that slot; this class only adds entries.
        /// </summary>
        private Dictionary<int, string> _last_avatar_pos_map = new Dictionary<int, string>();
        private List<string> _tantouTal = new List<string>();
        /// <summary>
        /// Caps the selection in OnClickItem and sets how many indicators SetItemNum updates.
        /// </summary>
        public int item_upper_limit { get; set; } 
        /// <summary>
        /// Set when an item or background save commits a change and cleared by Refresh. Remove uses
        /// it to raise onResetData, and the no-change branches of save and cancel use it to decide
        /// whether to raise onTantou.
        /// </summary>
        private bool isModified { get; set;}

        // 打情報
        public List<int> selectItems { get; set; } // all selected items on avatar . items_id is just list
        public List<IAvatarItem> allItemsOfBg { get; set; }// background's items ( each background's item table is different)
        public List<KeyValuePair<int, string>> bgThums { get; set; }// all background thumb item
        public Dictionary<int, string> last_avatar_pos_map { get { return _last_avatar_pos_map; } }

        public List<string> tantouTalk { get { return _tantouTal;} } // let tantou to talk

        public int currentBgID { get; set;} 
        /// <summary>
        /// Background previewed while the background panel is open; IsBgModify compares it with
        /// currentBgID, and it is reset to 0 after a background save or cancel.
        /// </summary>
        private int tmpCurrentBgID { get; set;} 
        public int newBg { get; set; }
        public int newItem { get; set; }

        /// <summary>
        /// When true, saving or cancelling without a change shows the avatar group instead of the
        /// tantou row and items, and OnClickTantou ignores clicks.
        /// </summary>
        public bool isShowAvatar { get; set; }

        // !!!! 每次切换Mypage都会调用
        public override void Refresh()
        {
            if(this.newBg > 0) {
                bgEditBtn.SetState(true);
            }

            if(this.newItem > 0) {
                itemEditBtn.SetState(true);
            }

            isModified = false;
            animationTest.SetActive(false);
        }

        public override void Remove()
        {
            // Drops every pending Invoke on this behaviour, which stops the HideTantouTip and
            // RandomTalk cycle that would otherwise keep rescheduling itself.
            CancelInvoke();
            if(isModified){
                ResetMypageData ();
            }
        }

        /// <summary>
        /// OnRecipe installs this as the FingerGestures global touch filter. It ignores the finger
        /// and position, and lets a touch through only while IsFingerGestureOk is true.
        /// </summary>
        bool ShouldProcessTouch( int fingerIndex, Vector2 position )
        {
            return IsFingerGestureOk;
        }

        /// <summary>
        /// Loads the prefab "BG_" plus the name, for example "BG_3" for id 3. The old background is
        /// destroyed together with any items and avatars on its grid. The new clone's transform is
        /// reset, and its PositionGrid is cached.
        /// </summary>
        public void SetBg(string bg_name) 
        {
            GameObject clone_prefab = GetBgPrefab ("BG_" + bg_name);
            NGUITools.DestroyChildren (bgContainer.transform);
            clone_prefab.transform.SetParent (bgContainer.transform);
            clone_prefab.transform.localPosition = Vector3.zero;
            clone_prefab.transform.localScale = Vector3.one;
            clone_prefab.gameObject.SetActive (true);

            positionGrid = clone_prefab.GetComponent<PositionGrid>();
        }

        // 右下角获得道具的数量
        void SetItemNum(int num) 
        {
            for (int i = 0; i < item_upper_limit; i++) {
                MypageIndex index = num_index_grid [i];
                if((i) < num) {
                    index.SetIndexState(true);
                }else{
                    index.SetIndexState(false);
                }
            }
        }

        // 装饰avatar
        public void ArrangeItemsByName(List<string> itemIcons)
        {
            int i = 0;
            for (i = 0; itemIcons != null && i < itemIcons.Count; ++i)
            {
                GameObject tmp_item = GetItemPrefab("Item");
                Transform p = positionGrid.itemPositions[i].transform;
                tmp_item.transform.SetParent(p);
                tmp_item.transform.localPosition = Vector3.zero;
                tmp_item.transform.localScale = Vector3.one;
                tmp_item.SetActive(true);

                UISprite tmp_sprite = tmp_item.GetComponent<UISprite>();
                tmp_sprite.spriteName = itemIcons[i];
            }
        }

        // 左侧物品滚动列表
        public void SetItemScrollView(List<IAvatarItem> items, List<int> selectItemsParam, int newItem) 
        {
            // A null or empty list leaves the scroll view untouched.
            if (items != null && items.Count > 0) 
            {   
                GameObject myui = GetUI(UI_TYPE.ItemUI);
                MypageScrollView sv = myui.GetComponentInChildren<MypageScrollView> ();
                List<IAvatarItem> display_items = new List<IAvatarItem>();
                display_items.AddRange(items);
                // An entry with id 0 and empty names is appended after the real items; OnClickItem
                // treats id 0 as the gacha entry.
                IAvatarItem back = new AvatarItem();
                back.attach_name = string.Empty;
                back.icon_name = string.Empty;
                back.id = 0;
                display_items.Insert(items.Count, back);
                sv.SetItems(display_items, selectItemsParam, newItem);
            }
        }

        //删除左侧物品滚动列表
        private void ClearScrollView(UI_TYPE type) 
        {
            GameObject parent = GetUI(type);
            MypageScrollView sv = parent.GetComponentInChildren<MypageScrollView> ();
            sv.Clear ();
        }

        // 场景列表
        public void SetBGThumbs(List<KeyValuePair<int, string>> bgThumbs, int currentbg) 
        {
            if (bgThumbs != null && bgThumbs.Count > 0) {
                GameObject parent = GetUI(UI_TYPE.BGUI);
                MypageScrollView sv = parent.GetComponentInChildren<MypageScrollView> ();
                sv.Clear ();
                sv.SetItems (bgThumbs, currentbg, this.newBg);
            }
        }

        public void SetSpecialAnimation(IAvatarAnimation animation, List<int> forbiddenPos)
        {
            ShowAvatarGroup();
            // Uses avatar id 0 and no items. Because the recipe id defaults to 0, the avatar gets
            // an effect collider rather than a recipe box.
            AddAvatar(0, null , animation, GetPositionOfCurrentBg(forbiddenPos, animation.space));
        }

        /// <summary>
        /// Picks a random slot that fits space, avoiding forbiddenPos when it has entries, and
        /// removes it from the grid with RemovePosition before returning it. When no slot is found
        /// it returns null and removes nothing. An empty forbiddenPos list is passed on as null.
        /// </summary>
        private AStartIndex GetPositionOfCurrentBg(List<int> forbiddenPos, int space)
        {
            if (forbiddenPos == null || forbiddenPos.Count == 0)
            {
                AStartIndex p = positionGrid.GetRandomPosition(space, null);
                if (p != null)
                {
                    positionGrid.RemovePosition(p, space);
                }
                return p;
            }

            AStartIndex parent = positionGrid.GetRandomPosition(space, forbiddenPos);
            if (parent != null)
            {
                positionGrid.RemovePosition(parent, space);
            }
            return parent;
        }

        //开始情境Animation
        public void SetAvatarAnimation(int avatar_id, List<int> items, IAvatarAnimation animation, List<int> forbiddenPos, int recipeID, int reward)
        {
            ShowAvatarGroup();
            // An avatar seen before goes back to its remembered slot by name; if that name no
            // longer resolves, AddAvatar receives null and places nothing.
            if (last_avatar_pos_map.ContainsKey(avatar_id)) 
            {
                string locale = last_avatar_pos_map[avatar_id];
                AStartIndex index = positionGrid.GetPositionByName(locale);
                if (index != null)
                {
                    positionGrid.RemovePosition(index, animation.space);
                }
                AddAvatar(avatar_id, items, animation, index, recipeID, reward);
            } else {
                AStartIndex p = GetPositionOfCurrentBg(forbiddenPos, animation.space);
                // Remembers the slot so the avatar comes back there next time, when a free slot
                // was found.
                if (p != null)
                {
                    last_avatar_pos_map.Add(avatar_id, p.gameObject.name); //  forbit again
                }
                AddAvatar(avatar_id, items, animation, p, recipeID, reward);
            }
        }

        //开始情境Animation
        public void SetAvatarAnimationTest(int avatar_id, List<int> items, IAvatarAnimation animation, List<int> forbiddenPos, int recipeID, int reward)
        {
            ShowAvatarGroup();
            AStartIndex parent = GetPositionOfCurrentBg(forbiddenPos, animation.space);
            AddAvatar(avatar_id, items, animation, parent, recipeID, reward);
        }

        private void AddAvatar(int avatarID, List<int> items, IAvatarAnimation animation, AStartIndex parent, int receipID = 0, int reward = 0) 
        {
            // A null slot, meaning none was free, turns the whole call into a no-op.
            if (parent != null)
            {
                GameObject p = AddAnimation(avatarID, items, animation, parent);
                if(animation.space > 1) {
                    // For example, space 3 moves the animation to x = 400*2/2 = 400, keeping its y
                    // and z.
                    p.transform.localPosition = new Vector3(X_OFFSET * (animation.space - 1) / 2 , p.transform.localPosition.y, p.transform.localPosition.z);
                }
                p.gameObject.SetActive (true);
                // Named with the avatar id, like the effect clone below; OnClickAvatar parses the
                // collider's name back into an int.
                p.name = avatarID.ToString();

                // A recipe id above 0 gets a clickable recipe box. Otherwise the avatar gets an
                // effect collider and, when reward is positive, a box with recipe 0 that carries
                // the avatar id, so OnClickRecipe raises onClickAvatarReward.
                if(receipID > 0)
                {
                    GameObject recipe = AddRecipeColliderBox(receipID, parent);
                    if(animation.space > 1) {
                        recipe.transform.localPosition = new Vector3(X_OFFSET * (animation.space - 1) / 2 , recipe.transform.localPosition.y, recipe.transform.localPosition.z);
                    }
                }else{
                    GameObject c = AddAvatarEffect(parent);
                    c.name = avatarID.ToString();
                    if (reward > 0)
                    {
                        AddRecipeColliderBox(receipID, parent, avatarID);
                    }
                }
            }
        }

        /// <summary>
        /// The box becomes a child of the slot and takes the slot's scale on x and y.
        /// </summary>
        private GameObject AddRecipeColliderBox(int recipeID, AStartIndex parent, int avatar_id = 0) {
            GameObject recipeColliderBox = NGUITools.AddChild(parent.gameObject, recipeBoxCollider);
            MypageRecipeData recipe_data = recipeColliderBox.GetComponent<MypageRecipeData>();
            recipe_data.recipeID = recipeID;
            recipe_data.avatar_id = avatar_id;

            recipeColliderBox.SetActive(true);
            recipeColliderBox.transform.localScale = new Vector3(parent.scale, parent.scale, 1);
            return recipeColliderBox;
        }

        /// <summary>
        /// Placed under avatarEffectPanel rather than the slot, so ClearAvatars and DelayOnBack can
        /// destroy every effect at once; it copies the slot's local position and scale.
        /// </summary>
        private GameObject AddAvatarEffect(AStartIndex parent)
        {
            GameObject effect = NGUITools.AddChild(avatarEffectPanel, this.avatarEffectCollider.gameObject);
            effect.SetActive(true);
            effect.transform.localPosition = parent.transform.localPosition;
            effect.transform.localScale = new Vector3(parent.scale, parent.scale, 1);
            return effect;
        }

		/// <summary>
		/// A recipe id above 0 raises onClickRecipeAnimation, and anything else raises
		/// onClickAvatarReward. The box is then destroyed, so each box fires once.
		/// </summary>
		public void OnClickRecipe(MypageRecipeData recipeData)
		{
            if(recipeData.recipeID > 0) {
                this.onClickRecipeAnimation(recipeData.recipeID);
            }else{
                this.onClickAvatarReward(recipeData.avatar_id);
            }
            Destroy(recipeData.gameObject);
		}

        /// <summary>
        /// Plays the effect of the clicked collider. int.Parse needs the collider's name to be the
        /// numeric id that AddAvatar assigned.
        /// </summary>
        public void OnClickAvatar(MypageAvatarEffect collider)
        {
            string AvatarID = collider.name;
            int avatar_id = int.Parse(AvatarID.Trim());
            collider.Play();
        }

        /// <summary>
        /// The prefab is chosen by the body layer's animationName and parented to the slot. It sits
        /// at y -50 with z set to -100 times the slot depth (depth 2 gives -200). The GAF frame
        /// rate comes from the layer, and x and y are scaled by the slot's scale.
        /// </summary>
        private GameObject AddAnimation(int avatarID, List<int> items, IAvatarAnimation ani, AStartIndex parent) 
        {
            GameObject aniGUI = null;
            
            IAnimationLayer layer = ani.GetAnimationLayerByItemID(AvatarAnimation.BODY_ITEM_ID);
            aniGUI = GetMypageAniPrefab(layer.animationName);

            aniGUI.transform.SetParent(parent.transform);
            aniGUI.transform.localScale = new Vector3(1, 1, 1);
            aniGUI.transform.localPosition = new Vector3(0, -50, -100 * parent.depth);

            GAFMovieClip clip = aniGUI.GetComponent<GAFMovieClip>();
            clip.settings.targetFPS = (uint)layer.fpaps;

            Transform t = aniGUI.GetComponent<Transform>();
            t.localScale = new Vector3(parent.scale, parent.scale, t.localScale.z);

            return aniGUI;
        }
            


        // 物品列表
        private GameObject GetItemPrefab(string itemName)
        {
            return GetPrefab("Prefabs/MyPage/Item/", itemName);
        }

        // 场景预制体
        private GameObject GetBgPrefab(string bg_name)
        {
            return GetPrefab("Prefabs/MyPage/BG/", bg_name);
        }

		// 头像预制体
		private GameObject GetTantouPrefab(int avatar_id) 
		{
			return GetPrefab("Prefabs/MyPage/Tantou/", "tantou_" + avatar_id);
		}


        // 动画预制体
        private GameObject GetMypageAniPrefab(string name) 
        {
            return GetPrefab("Prefabs/MyPage/Animation/", name);
        }

        /// <summary>
        /// Loads the resource at path plus name and returns a fresh clone; callers must parent and
        /// position it themselves.
        /// </summary>
        private GameObject GetPrefab(string path, string prefabname)
        {
            string prefabPath = path + prefabname;
            GameObject thePrefab = Resources.Load(prefabPath) as GameObject;
            GameObject instance = Instantiate(thePrefab) as GameObject;
            return instance;
        }

        public void OnBack()
        {
            // Returns early when LockUI(0.4f) reports false; otherwise DelayOnBack runs through
            // the DelayInvoke coroutine. The edit and share buttons follow the same pattern.
            if (!LockUI(0.4f))
                return;
            StartCoroutine(DelayInvoke(DelayOnBack, 0));
        }
        /// <summary>
        /// The tip is hidden and the effect colliders are destroyed before onBack is raised.
        /// </summary>
        private void DelayOnBack()
        {
            tantouTip.gameObject.SetActive(false);
            NGUITools.DestroyChildren(this.avatarEffectPanel.transform);
            onBack ();
        }

        private void GotoUI(UI_TYPE type)
        {
            int index = (int)type;
            for (int i = 0; i < uis.Length; i++) 
            {
                if (i == index) 
                {
                    uis[i].gameObject.SetActive(true);
                }else{
                    uis[i].gameObject.SetActive(false);
                }
            }
        }

        private GameObject GetUI(UI_TYPE type)
        {
            int index = (int)type;
            return uis[index];
        }

        public void OnEditItem()
        {
            if (!LockUI(0.4f))
                return;
            StartCoroutine(DelayInvoke(DelayOnEditItem, 0));
        }
        /// <summary>
        /// Redraws the committed items, copies them into the scratch list, opens the item panel,
        /// and fills the count and scroll view from that scratch list.
        /// </summary>
        private void DelayOnEditItem()
        {
            // 隐藏Tantou
            HideTantouAvatar();

            // 当前avatar状态设置为已经加载的
            ArrangeItems(selectItems);

            // 按钮状态设置
            tmpSelectItems.Clear();
            tmpSelectItems.AddRange(selectItems);

            GotoUI(UI_TYPE.ItemUI);

            SetItemNum(selectItems.Count);

            SetItemScrollView (allItemsOfBg, tmpSelectItems, this.newItem);
        }

        public void OnEditBG()
        {
            if (!LockUI(0.4f))
                return;
            
            StartCoroutine(DelayInvoke(DelayOnEditBG, 0));
        }
        private void DelayOnEditBG()
        {
            // 隐藏Tantou
            HideTantouAvatar();

            // The scratch starts equal to the committed background, so IsBgModify stays false
            // until OnClickBGItem picks a different one.
            tmpCurrentBgID = currentBgID;

            GotoUI(UI_TYPE.BGUI);
            SetBGThumbs(bgThums, tmpCurrentBgID);
        }

        public void OnItemSave()
        {
            // 隐藏Tantou
            HideTantouAvatar();

            //  清除ItemUI
            this.ClearScrollView(UI_TYPE.ItemUI);

            // With a real change, the scratch list is committed and redrawn, then onSave and
            // onTantou are raised. Without one, an earlier save in this session raises onTantou
            // only. Failing that, isShowAvatar brings back the avatar group; otherwise the tantou
            // row and the committed items return.
            if(IsItemModify())
            {
                isModified = true;
                selectItems.Clear();
                selectItems.AddRange(tmpSelectItems);

                ArrangeItems(selectItems);

                GotoUI(UI_TYPE.MainMenu);
                this.onSave();
                this.onTantou();
            }else{               
                if(this.isModified)
                {
                    ArrangeItems(selectItems);

                    GotoUI(UI_TYPE.MainMenu);
                    this.onTantou();
                }else if (this.isShowAvatar) {
                    ShowAvatarGroup();
                    GotoUI(UI_TYPE.MainMenu);
                }else{
                    // 出来avatar头像
                    ShowTantouAvatar();
                    ArrangeItems (selectItems);
                    GotoUI (UI_TYPE.MainMenu);
                }
            }     

            // Clear items selection
            tmpSelectItems.Clear();
        }

        /// <summary>
        /// Uses the same three-way fallback as OnItemSave's no-change branch, after discarding the
        /// scratch selection.
        /// </summary>
        public void OnItemCancel()
        {
            // 隐藏Tantou
            HideTantouAvatar();

            // Clear items selection
            tmpSelectItems.Clear();

            this.ClearScrollView(UI_TYPE.ItemUI);

            if(this.isModified)
            {
                ArrangeItems(selectItems);

                GotoUI(UI_TYPE.MainMenu);
                this.onTantou();

            }else if(this.isShowAvatar) {
                ShowAvatarGroup();

                GotoUI(UI_TYPE.MainMenu);
            }else{
                // 出来avatar头像
                ShowTantouAvatar();
                ArrangeItems(selectItems);
                GotoUI(UI_TYPE.MainMenu);
            }
        }

        public void OnBGSave() 
        {
            // 隐藏Tantou
            HideTantouAvatar();

            //清除ItemUI
            this.ClearScrollView(UI_TYPE.BGUI);

            // A real change commits the new id and empties both item selections. It then raises
            // onSave, onTantou and onChangeBg with the new id.
            if (IsBgModify()) {
                isModified = true;

                currentBgID = tmpCurrentBgID;
                selectItems.Clear();
                tmpSelectItems.Clear();

                ArrangeItems(selectItems);
                GotoUI(UI_TYPE.MainMenu);

                this.onSave();
                this.onTantou();
                this.onChangeBg(this.currentBgID);

            }else{
                if(this.isModified)
                {
                    ArrangeItems (selectItems);
                    GotoUI (UI_TYPE.MainMenu);
                    this.onTantou ();
                }else if (this.isShowAvatar) {
                    ShowAvatarGroup();

                    GotoUI(UI_TYPE.MainMenu);
                }else {
                    // 出来avatar头像
                    ShowTantouAvatar ();
                    ArrangeItems (selectItems);
                    GotoUI (UI_TYPE.MainMenu);
                }
            }

            tmpCurrentBgID = 0;
        }

        public void OnBGCancel()
        {
            // 隐藏Tantou
            HideTantouAvatar();

            tmpCurrentBgID = 0;
            // Reloads the committed background, because OnClickBGItem may have swapped in a
            // preview.
            SetBg(currentBgID.ToString());
            this.ClearScrollView(UI_TYPE.BGUI);

            if(this.isModified)
            {
                ArrangeItems(selectItems);
                GotoUI(UI_TYPE.MainMenu);
                this.onTantou();
            }else if (this.isShowAvatar) {
                ShowAvatarGroup();

                GotoUI(UI_TYPE.MainMenu);
            }else{                
                // 出来avatar头像
                ShowTantouAvatar();
                ArrangeItems (selectItems);
                GotoUI (UI_TYPE.MainMenu);
            }
            
        }        

        public void OnShare()
        {
            if (!LockUI(0.4f))
                return;
            
            StartCoroutine(DelayInvoke(DelayOnShare, 0));
        }
        private void DelayOnShare()
        {
            // Sharing always passes SocialType.Line.
            this.onShare(SocialType.Line);
        }

        /// <summary>
        /// Switches to the item group, clears the grid, maps each id to its icon through
        /// GetItemIcon and places the icons. An empty list only clears.
        /// </summary>
        public void ArrangeItems(List<int> items) {
            ShowItemGroup();
            ClearItems();
            if (items.Count > 0) {
                List<string> names = new List<string>();
                for (int i = 0; i < items.Count; ++i) {
                    string group_name = GetItemIcon(items[i]);
                    names.Add(group_name);
                }
                ArrangeItemsByName(names);
            }
        }

        // 比较用户修改设置背景
        bool IsBgModify () 
        {
            if(currentBgID != tmpCurrentBgID) {
                return true;
            }
            return false;
        }

        // 比较用户修改的物品，但是没有保存
        bool IsItemModify () {

            if (tmpSelectItems.Count != selectItems.Count) {
                return true;
            }
            
            List<int> copy = new List<int> ();
            copy.AddRange (selectItems);
            
            for (int i = 0; i < tmpSelectItems.Count; i++) {
                int id = tmpSelectItems [i];
                if (copy.Contains (id)) {
                    copy.Remove (id);
                } else {
                    return true;
                }
            }

            if (copy.Count != 0) {
                return true;
            }

            return false;
        }

        public void OnRecipe()
        {
            // Touches are blocked before onRecipe is raised; ResumeDrag removes the filter again.
            FingerGestures.GlobalTouchFilter = ShouldProcessTouch;
            IsFingerGestureOk = false;
            this.onRecipe();
        }

        public void OnClickItem(MyPage_UI_Item item)
        {            
            // Id 0 is the entry appended by SetItemScrollView.
            if(item.itemID == 0) {
                this.onGacha();
            }else{
                // 选中单元格
                if (item.currentState == MyPage_UI_Item.SelectState.Select) {
                
                    // 反选中
                    item.SetState(MyPage_UI_Item.SelectState.Unselect);
                    tmpSelectItems.Remove(item.itemID);
                    SetItemNum(tmpSelectItems.Count);
                }
                else if (tmpSelectItems.Count >= item_upper_limit) {
                    // 触发数量提示
                    if(!num_limit_tip.activeSelf) {
                        num_limit_tip.gameObject.SetActive(true);
                        this.Invoke("HideNumLimitTip", 2.5f);
                    }
                }else{                
                    // 选中
                    item.SetState(MyPage_UI_Item.SelectState.Select);
                    tmpSelectItems.Add(item.itemID);
                    SetItemNum(tmpSelectItems.Count);
                }

                // The preview is redrawn from the scratch list after every click, including one
                // rejected at the limit.
                ArrangeItems(tmpSelectItems);
            }           
        }

        void HideNumLimitTip()
        {
            num_limit_tip.gameObject.SetActive(false);
        }

        public void OnClickBGItem(MyPage_UI_Item item)
        {
            // Id 0 is ignored. Otherwise every thumb is reset and the clicked one selected; only a
            // different background clears items and avatars and loads the preview.
            if (item.itemID == 0) {
                return;
            }
            GameObject parent = GetUI(UI_TYPE.BGUI);
            MypageScrollView sv = parent.GetComponentInChildren<MypageScrollView> ();
            sv.ResetState ();

            item.SetState(MyPage_UI_Item.SelectState.Select);

            if (item.itemID != tmpCurrentBgID) {
                tmpCurrentBgID = item.itemID;
                ClearItems ();
                ClearAvatars ();
                SetBg(tmpCurrentBgID.ToString());
            }
        }

        /// <summary>
        /// Linear search of allItemsOfBg; an id not in it yields string.Empty.
        /// </summary>
        private string GetItemIcon(int id)
        {
            for (int i = 0; i < allItemsOfBg.Count; ++i) {
                IAvatarItem item = allItemsOfBg [i];
                if (item.id == id) {
                    return item.icon_name;
                }
            }
            return string.Empty;
        }

        public void ResumeDrag()
        {
            FingerGestures.GlobalTouchFilter = null;
            IsFingerGestureOk = true;
        }


        /// <summary>
        /// Replaces the tantou row: each avatar is instantiated hidden at scale 200, the grid is
        /// laid out, and DelayTantou then reveals them.
        /// </summary>
        public void SetTantou(List<int> avatar_ids)
        {
			ClearTantouAvatar ();
            ShowTantouAvatar();
			for (int i = 0; i < avatar_ids.Count; i++) 
			{
				int avatar_id = avatar_ids [i];
				GameObject tantou = GetTantouPrefab (avatar_id);
				tantouGrid.AddChild (tantou.transform);
				tantou.gameObject.SetActive (false);
				tantou.transform.localScale = new Vector3 (200f, 200f, 1f);
			}
            tantouGrid.Reposition();
            StartCoroutine("DelayTantou");

        }

        /// <summary>
        /// Reveals the children from last to first, 0.15 seconds apart, with sorting order 5 +
        /// index. It tracks the highest child y, starting from 0, and puts the tip 300 above it
        /// plus the grid's y. With three children, the tip appears after 0.15 + 3*0.15 + 0.6 = 1.2
        /// seconds, and HideTantouTip follows 2.5 seconds later.
        /// </summary>
        IEnumerator DelayTantou () {
			yield return new WaitForSeconds (0.15f);
			List<Transform> children = tantouGrid.GetChildList ();
			int i = 0;
			float y_offset = 0;
			for (i = children.Count - 1; i >= 0; --i) 
			{
                Transform child = children[i];
				if(y_offset < child.localPosition.y){
					Vector3 p = child.localPosition;
					y_offset = p.y;
				}
                child.gameObject.SetActive(true);
                SpriteRenderer[] renders = children[i].GetComponentsInChildren<SpriteRenderer>();
                foreach (SpriteRenderer render in renders)
                {
                    render.sortingLayerID = 4;
                    render.sortingOrder = 5 + i;
                }
                Animation ani = child.GetComponentInChildren<Animation>();
                ani.wrapMode = WrapMode.Once;
                ani.Play("New Animation");
                yield return new WaitForSeconds (0.15f);
            }
			yield return new WaitForSeconds (0.6f);
			if(children.Count > 0) 
			{
				Vector3 x = tantouGrid.transform.localPosition;
				float y_base = x.y;
				tantouTip.transform.localPosition = new Vector3 (tantouTip.transform.localPosition.x, y_offset + y_base + 300, 0);
                tantouTip.SetActive(true);
                Animation tantouani = tantouTip.GetComponent<Animation>();
                tantouani["tantou_tip"].speed = 1;
                tantouani["tantou_tip"].time = 0;
                tantouani.wrapMode = WrapMode.Once;
                tantouani.Play("tantou_tip");

                Invoke("HideTantouTip", 2.5f);
            }
        }
        
        void RandomTalk ()
        {
            // Random.Range with ints excludes the upper bound, so any index is valid, but
            // tantouTalk needs at least one entry.
            int rdm = Random.Range(0, tantouTalk.Count);
            tantouTipLabel.text = this.tantouTalk[rdm];

            Animation tantouani = tantouTip.GetComponent<Animation>();
            tantouani["tantou_tip"].speed = 1;
            tantouani["tantou_tip"].time = 0;
            tantouani.wrapMode = WrapMode.Once;
            tantouani.Play("tantou_tip");

            Invoke("HideTantouTip", 2.5f);
        }

        /// <summary>
        /// Plays the tip animation backwards from its end, then schedules RandomTalk in 5 seconds.
        /// Together with RandomTalk's 2.5-second hide, this forms a loop that runs until
        /// CancelInvoke stops it.
        /// </summary>
        void HideTantouTip()
        {
            Animation ani = tantouTip.gameObject.GetComponent<Animation>();
            ani["tantou_tip"].speed = -1;
            ani["tantou_tip"].time = ani["tantou_tip"].length;
            ani.wrapMode = WrapMode.Once;
            ani.Play("tantou_tip");
            Invoke("RandomTalk", 5f);
        }

        public void OnClickTantou()
        {
            // Ignored in avatar mode, with no tantou shown, or while the tip animation is playing.
            // Otherwise the pending cycle is cancelled and restarted with an immediate line.
            if(this.isShowAvatar) {
                return;
            }

            List<Transform> children = tantouGrid.GetChildList ();
            if (children.Count <= 0) {
                return;
            }
            Animation ani = tantouTip.gameObject.GetComponent<Animation>();
            if (ani.isPlaying)
            {
                return;
            }
            ani.Stop();
            CancelInvoke("RandomTalk");
            CancelInvoke("HideTantouTip");
            RandomTalk();
        }

        public void GiveUpAward() {

        }

        // 显示道具组 和隐藏Avatar
        private void ShowItemGroup()
        {
            positionGrid.itemPositionGroup.SetActive(true);
            positionGrid.avatarPositionGroup.SetActive(false);
            avatarEffectPanel.SetActive(false);
        }

        private void ShowAvatarGroup()
        {
            positionGrid.itemPositionGroup.SetActive(false);
            positionGrid.avatarPositionGroup.SetActive(true);
            this.avatarEffectPanel.SetActive(true);
        }

        //删除场景上物体
        public void ClearItems() 
        {
            positionGrid.ClearItems ();
        }

        /// <summary>
        /// Effect colliders live under avatarEffectPanel, not the grid, so they are destroyed
        /// separately.
        /// </summary>
        public void ClearAvatars()
        {
            positionGrid.ClearAvatar();
            NGUITools.DestroyChildren(avatarEffectPanel.transform);
        }

        //删除右下角的 avatar
        public void ClearTantouAvatar()
        {
            tantouTip.SetActive (false);
            NGUITools.DestroyChildren (tantouGrid.transform);
        }

        // 隐藏Tantou
        private void HideTantouAvatar()
        {
            tantouTip.SetActive(false);
            tantouGrid.gameObject.SetActive(false);
        }

        private void ShowTantouAvatar()
        {
            tantouGrid.gameObject.SetActive(true);
        }

        private void ResetMypageData()
        {
            this.onResetData();
        }

        public void onAnimationTest()
        {
            // Avatars are cleared and the grid reset before listeners run, so placements from
            // onTestAnimation draw on the reset grid.
            ClearAvatars();
            positionGrid.ResetGrid();
            this.onTestAnimation();
        }

        void OnDestroy()
        {
            ResourcesReloadManager.RemoveAllGafMovies(this.gameObject);
        }
    
    }
    
}
