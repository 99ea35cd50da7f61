/*
 * Runs the pre-level screen. Callers set the write-only properties, then Refresh copies the text,
 * energy amount, objectives and recommendation avatar into the NGUI widgets. Button handlers take
 * a short UI lock and pass the tap on through events such as onStart and onCancel. Clicks on
 * buff-item slots toggle items in selectedBuff: owned items toggle freely, while paid items check
 * the coin or currency balance and adjust the pending castCoin or castCurrency, or raise onBuyCoin
 * or onBuyCurrency. SetSkillItem fills the slots and sets the default description that a deselect
 * restores. RefreshShowAvatar rebuilds the avatar under avatarShowContainer.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Alsanor.Hex4
{
	public class PreStartView : WireableView, IObjectivesView, IPreStartView
	{
		//
		// Editor
		//
		public CurveLabel levelTitle;
		public UILabel energyAmountLabel;
		public ObjectiveCollectionView objectiveIconsRoot;
		public UIButton startButton;
		public UIButton closeButton;
		public UIButton energyStartButton;

		public UIWidget targetVisuals;
		public int targetVisualOffset;
		public GameObject reachedStarsGroup;
		public GameObject[] reachedStars;
		public float reachedStarsUpperPos;
		public float reachedStarsLowerPos;
		public GameObject targetStarsGroup;
		public GameObject[] targetStars;
		public GameObject targetFriendScoreGroup;
		public UI2DSprite targetFriendImage;
		public GameObject companionGroup;

		public UILabel targetText;

		public UILabel companionText;
		public UILabel  switchBtLabel;
		public UISprite companionIcon;
		public BuffItemStateController[] buffItemController;
		public Sprite defaultImage;
		public UILabel buffDesc;
		public UILabel recommendTalk;
		public UISprite recommendAvatar;
		public GameObject switchAvatar;
		public GameObject noSwithAvatar;

		public UITexture recommendAvatar_1;
		public GameObject recomNode;
		//
		// Members
		//

		public event Action onStart;

		public event Action onCancel;

		public event Action onAvatar;

		public event Action<int> onDice;

		public event Action onBuyCurrency;

		public event Action onBuyCoin;

		public event Action onUpdateUI;

		public event Action onSwitchAvatar;
		/// <summary>
		/// Properties with a public setter and a private getter are inputs; they take effect only
		/// when Refresh or ShowRecommendAvatar reads them.
		/// </summary>
		public string switchBtText { private get; set; }
		public string energyAmountText { private get; set; }

		public int energyAmount { private get; set; }

		public string titleText { private get; set; }

		public string buttonText { private get; set; }

		public string energyButtonText { private get; set; }

		public string talkText { private get; set; }


		public int avatarID { private get; set; }

		public string avatarSprite { private get; set; }

		public string objectivesTitleText { private get; set; }

		public string objectivesDescriptionText { private get; set; }

		public string objectivesLabelText { private get; set; }
		/// <summary>
		/// SetSkillItem copies this text into buffDesc and into defaultItemDesc, which
		/// ClickBuffItem puts back whenever an item is deselected.
		/// </summary>
		public string itemdesc { get; set; }
		private string defaultItemDesc { get; set; }
		public IList<ObjectiveProgress> progress { private get; set; }

		/// <summary>
		/// coin and currency are the balances checked before a paid item is selected. castCoin and
		/// castCurrency hold the pending spend: each paid selection lowers one by item_cost and a
		/// deselect raises it again, so selecting a 50-coin item from a castCoin of 0 gives -50.
		/// </summary>
		public int coin { get; set; }

		public int castCoin { get; set; }

		public int currency { get; set; }

		public int castCurrency { get; set; }

		/// <summary>
		/// Every add checks Contains, so each item id appears at most once; the selectedBuff
		/// property hands out this same list instance.
		/// </summary>
		private List<int> _selectedBuff = new List<int>();

		public List<int> selectedBuff { get { return _selectedBuff;  } }

		public GameObject avatarShowContainer;
		public GameObject touchMask;

		public FacebookContainerView facebookContainerUnity;

		public FacebookContainerView facebookContainer { get { return facebookContainerUnity; } }

		//
		// Overrides
		//
		public override void Refresh ()
		{
			// This re-enables the three buttons that OnStart and OnCancel disable, so the screen
			// responds again when it is refreshed.
			UnlockUI();
			EnableButtons (true);

			switchBtLabel.text = switchBtText;
			levelTitle.SetText (titleText);
			energyAmountLabel.text = energyAmountText;

			// Only a value below 1 forces the plain start button; a positive amount keeps
			// whichever button SetUseEnergy last showed.
			if (energyAmount < 1) {
				SetUseEnergy (false);
			}

			objectiveIconsRoot.InitIcons (progress, false);

			recommendTalk.text = talkText;
			recommendAvatar.spriteName = avatarSprite;

			recommendAvatar.MakePixelPerfect ();
			// The scale is set after MakePixelPerfect, so the native-size sprite ends up 1.6 times
			// larger.
			recommendAvatar.transform.localScale = new Vector3(1.6f,1.6f,1);

			// The recommendation node stays hidden when avatarID is zero or negative.
			recomNode.SetActive(avatarID > 0);

			// The touch mask is cleared here and raised again only by BeginLevel.
			touchMask.SetActive (false);
		}

		private void OnDisable(){

			// This releases the texture that ShowRecommendAvatar loads into recommendAvatar_1,
			// each time the view is disabled.
			Resources.UnloadAsset (recommendAvatar_1.mainTexture);

		}

		public void OnStart ()
		{
			// When LockUI returns false the tap is ignored; the long lock, together with the
			// disabled buttons, stops a second start.
			if (!LockUI (4.5f)) return;

			EnableButtons (false);
			// onUpdateUI fires at once, while onStart is deferred through the DelayInvoke
			// coroutine even with a zero delay.
			onUpdateUI ();
			StartCoroutine (DelayInvoke (onStart, 0.0f));
		}

		public void BeginLevel(){
			touchMask.SetActive (true);
		}

		public void OnCancel ()
		{
			if (!LockUI (0.4f)) return;

			// Cancelling drops the pending spend by zeroing both cast totals before onUpdateUI
			// reports them.
			castCurrency = 0;
			castCoin = 0;
			onUpdateUI ();
			EnableButtons (false);
			StartCoroutine (DelayInvoke (onCancel, 0.0f));
		}

		private void EnableButtons (bool enabled)
		{
			startButton.isEnabled = enabled;
			closeButton.isEnabled = enabled;
			energyStartButton.enabled = enabled;
		}

		public void SetStars (int stars)
		{
			// reachedStars[i] is shown when stars is at least i + 1, so 2 shows the first two.
			// Exactly three entries are read, so the array needs at least three.
			for(int i = 0; i < 3; ++i) {
				NGUITools.SetActive(reachedStars[i], stars >= i + 1);
			}
		}

		public void SetFriendTargetScore (Sprite sprite, string text)
		{
			NGUITools.SetActive(targetStarsGroup, false);
			NGUITools.SetActive(targetFriendScoreGroup, true);

			SetReachedStarPosition(reachedStarsUpperPos);

			SetTargetText(text);

			// A null sprite falls back to defaultImage, so the friend slot is never left blank.
			if(sprite != null) {
				targetFriendImage.sprite2D = sprite;
			} else {
				targetFriendImage.sprite2D = defaultImage;
			}

		}

		public void SetStarTarget (int currentStars, string text)
		{

			NGUITools.SetActive(targetStarsGroup, true);
			NGUITools.SetActive(targetFriendScoreGroup, false);
			
			SetReachedStarPosition(reachedStarsUpperPos);

			SetTargetText(text);

			// Only the star at index currentStars is shown, so 1 shows targetStars[1], and 3 or
			// more shows none.
			for(int i = 0; i < 3; ++i) {
				NGUITools.SetActive(targetStars[i], currentStars == i);
			}
		}

		public void SetNoTarget ()
		{

			NGUITools.SetActive(targetStarsGroup, false);
			NGUITools.SetActive(targetFriendScoreGroup, false);

			SetReachedStarPosition(reachedStarsLowerPos);

			SetTargetText(string.Empty);
		}

		public void SetUseEnergy (bool useEnergy)
		{
			// Exactly one of the two start buttons is visible at a time.
			NGUITools.SetActive(startButton.gameObject,!useEnergy);
			NGUITools.SetActive(energyStartButton.gameObject,useEnergy);
		}

		private void SetReachedStarPosition (float y)
		{
		}

		private void SetTargetText (string text)
		{
			targetText.text = text;
		}

		public void OnAvatar(){
			// With no subscriber the tap does nothing and takes no lock.
			if (onAvatar != null) {
				if (!LockUI (0.4f))
					return;
				StartCoroutine (DelayInvoke (onAvatar, 0.0f));
			}
		}

		public void SetBuffItem(Custem_Level_Item itemData){
			// Slot index 3 receives the item, so buffItemController needs at least four entries.
			// The item is selected through ClickBuffItem unless it is already selected, and unlike
			// OnClickBuffItem this path takes no UI lock.
			BuffItemStateController buffItemState = buffItemController [3];
			buffItemState.SetBuffInfo (itemData);

			if(!buffItemState.isSelected)
			{
				ClickBuffItem(buffItemState.gameObject,true);
			}
		}

		public void OnClickBuffItem(GameObject obj)
		{
			if (!LockUI(0.2f))
				return;
			ClickBuffItem (obj);
		}

		public void OnSwitcAvatar()
		{
			if (!LockUI (1.0f))
				return;
			if(onSwitchAvatar != null)
			{
				onSwitchAvatar();
			}
		}

		public List<int> getSelectedBuff()
		{
			// The list is built fresh from each controller's isSelected flag rather than copied
			// from selectedBuff.
			List<int> ids = new List<int>();
			foreach(BuffItemStateController bic in buffItemController)
			{
				if(bic.isSelected){
					ids.Add(bic.itemData.item_id);
				}
			}
			return ids;
		}

		public void ClickBuffItem(GameObject obj, bool diceResult = false)
		{

			BuffItemStateController buffItemState = obj.GetComponent<BuffItemStateController> ();
			// A slot without itemData changes nothing, but onUpdateUI still fires below.
			if (buffItemState.itemData != null) {
				// Owned items toggle freely. While an item is selected its label shows one less
				// than it owns, so 3 owned shows 2; deselecting shows the full count again.
				if (buffItemState.itemData.num > 0) {
					buffItemState.SetBuffToggle ();
					if (buffItemState.currentToggleState == BuffItemStateController.BuffToggleState.Toggled) {
						int id = buffItemState.itemData.item_id;
						buffItemState.num_label.text = (buffItemState.itemData.num - 1).ToString ();
						if (!selectedBuff.Contains (id)) {
							selectedBuff.Add (id);
						}

						buffDesc.text = buffItemState.itemData.item_desc;
					}
					else {
						int id = buffItemState.itemData.item_id;
						buffItemState.num_label.text = buffItemState.itemData.num.ToString ();
						if (selectedBuff.Contains (id)) {
							selectedBuff.Remove (id);
						}
						buffDesc.text = defaultItemDesc;
					}
				} else {
					if (buffItemState.currentToggleState == BuffItemStateController.BuffToggleState.Toggled) {
						buffItemState.SetBuffToggle ();
						int id = buffItemState.itemData.item_id;
						if (selectedBuff.Contains (id)) {
							selectedBuff.Remove (id);
						}

						// costtype 1 charges currency; any other value charges coin.
						if (buffItemState.itemData.costtype == 1) {
							castCurrency += buffItemState.itemData.item_cost;
						} else {
							castCoin += buffItemState.itemData.item_cost;
						}
						buffDesc.text = defaultItemDesc;
					}else{
						if(buffItemState.itemData.costtype == 1){
							if(buffItemState.itemData.item_cost <= currency){
								buffItemState.SetBuffToggle ();
								int id = buffItemState.itemData.item_id;
								if (!selectedBuff.Contains (id)) {
									selectedBuff.Add (id);
								}
								castCurrency -= buffItemState.itemData.item_cost;
								buffDesc.text = buffItemState.itemData.item_desc;
							}else{
								// When the balance is short, the item stays unselected and the
								// purchase flow is requested instead.
								onBuyCurrency();
							}
						}else{
							if(buffItemState.itemData.item_cost<=coin){
								buffItemState.SetBuffToggle ();
								int id = buffItemState.itemData.item_id;
								if (!selectedBuff.Contains (id)) {
									selectedBuff.Add (id);
								}
								castCoin -= buffItemState.itemData.item_cost;
								buffDesc.text = buffItemState.itemData.item_desc;
							}else{
								onBuyCoin();
							}
						}
					}
				}
			}

			onUpdateUI ();
		}

		private void SetItemState(BuffItemStateController selectItem)
		{
			
			for (int i = 0; i < buffItemController.Length; ++i) {
				BuffItemStateController buffItemState = buffItemController [i].GetComponent<BuffItemStateController> ();
				if (buffItemState.itemData != null) {
					if (selectItem == buffItemState) {
						buffItemState.SetBGState (BuffItemStateController.BuffItemBGState.Select);
					} else {
						buffItemState.SetBGState (BuffItemStateController.BuffItemBGState.UnSelect);
					}
				}
			}
		}

		public void SetSkillItem(List<Custem_Level_Item> skillItems)
		{

			// Every slot is reset for the new list. Slot i takes skillItems[i] untoggled, and
			// slots past the end are emptied, so 2 items in 4 slots empty slots 2 and 3. A null
			// list empties every slot without resetting its toggle.
			selectedBuff.Clear ();
			buffDesc.text = itemdesc;
			defaultItemDesc = itemdesc;
			for (int i = 0; i < buffItemController.Length; ++i) {
				BuffItemStateController buffItemState = buffItemController [i];
				buffItemState.SetBGState (BuffItemStateController.BuffItemBGState.UnSelect);
				if (skillItems != null) {
					int size = skillItems.Count;
					if (i < size) {
						Custem_Level_Item itemData = skillItems [i];
						buffItemState.SetBuffInfo (itemData);
						buffItemState.SetBuffToggle (BuffItemStateController.BuffToggleState.UnToggle);
					} else {
						buffItemState.SetBuffInfo (null);
						buffItemState.SetBuffToggle (BuffItemStateController.BuffToggleState.UnToggle);
					}
				} else {
					buffItemState.SetBuffInfo (null);
				}
			}
		}

		private List<int> GetItemIDs(List<IAvatarItem> items){
			var itemIds = new List<int>();

			for (int j = 0; j < items.Count; j++) {
				IAvatarItem item = items[j];
				itemIds.Add (item.id);
			}

			return itemIds;
		}

		private GameObject GetAvatarByID(int id){
			// The prefab is loaded from Resources by id and a new instance is returned;
			// AddAvatarTo parents, scales and activates it.
			string avatarPath = "Prefabs/Avatar/" + id;
			GameObject avatar = Resources.Load (avatarPath) as GameObject;
			GameObject prefab = GameObject.Instantiate (avatar);
			return prefab;

		}

		private void RemoveOldAnimation(GameObject gameObj)
		{
			// Unity's Destroy takes effect at the end of the frame, so childCount does not shrink
			// while this loop runs.
			for (int i = 0; i < gameObj.transform.childCount; i++) {
				GameObject obj = gameObj.transform.GetChild(i).gameObject as GameObject;
				Destroy (obj);
			}
		}

		public void RefreshShowAvatar(ICharacterInfo avatar, List<IAvatarItem> items, int miniID, IAvatarAnimation animation){
			RemoveOldAnimation (avatarShowContainer);
			this.AddAvatarTo (avatar.id, items, animation, avatarShowContainer.transform, new Vector3 (0.7f, 0.7f, 1),miniID);

			// Integer division by CHARACTER_NUM_LIMIT puts ids into groups, and the recommendation
			// shows only when the two ids fall into different groups. If the limit were 100, ids
			// 205 and 230 would both give 2, so it would stay hidden.
			this.ShowRecommendAvatar (avatar.id / CharacterConstants.CHARACTER_NUM_LIMIT != this.avatarID / CharacterConstants.CHARACTER_NUM_LIMIT);
		}

		private void ShowRecommendAvatar(bool show){
			recommendTalk.text = talkText;

			if(show){
				// The talk label is narrower when the recommended avatar sits beside it and wider
				// when the avatar is hidden.
				recommendTalk.SetDimensions(400,106);
			}else{
				recommendTalk.SetDimensions(500,106);
			}
			recommendAvatar.transform.parent.gameObject.SetActive (show);

			if (show) {
				switchAvatar.SetActive (true);
				noSwithAvatar.SetActive (false);
			} else {
				switchAvatar.SetActive (false);
				noSwithAvatar.SetActive (true);
			}

				// The shadow texture is loaded whether or not the avatar is shown; OnDisable
				// releases it.
				NGUITools.LoadNGUITexture ("AvatarShadow/" + avatarID.ToString(), recommendAvatar_1);
		}

		private void AddAvatarTo(int avatarID, List<IAvatarItem> items, IAvatarAnimation animation, Transform parent,
			Vector3 scale,int miniID)
		{
			var itemIds = this.GetItemIDs(items);

			var avatarPrefab = GetAvatarByID (avatarID);
			FrameAnimation avatarAnimation = avatarPrefab.GetComponent<FrameAnimation>();

				// Frame layers chosen by the equipped item ids and miniID are handed to the
				// prefab's FrameAnimation.
				var layerList = animation.GetFrameAnimation (itemIds,miniID);
				avatarAnimation.SetAnimationLayer (layerList, 70, true);
			
			avatarPrefab.transform.SetParent (parent);
			avatarPrefab.transform.localPosition = Vector3.zero;

			avatarPrefab.transform.localScale = scale;
			avatarPrefab.gameObject.SetActive(true);


			// The instance is named after the avatar id.
			avatarPrefab.name = avatarID.ToString();
		}

		public void SetMiniLevelsProgress(List<int> states){
		}

		public void SetAvatatBtn(bool visible){
		}
	}
}
