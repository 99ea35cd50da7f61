/*
 * Drives a gacha (lottery) screen built with NGUI, GAF movie clips and Animators, and hands every
 * decision to outside listeners through its events. A draw starts in CurrencyGacha or TicketGacha,
 * which check the balance and then call SetState(2) to loop the "tap" sequence of gachaMC.
 * TapSwfMC switches to the "go" sequence, and a frame trigger at skipFrame (or SkipSwfMC) calls
 * StartGacha, which spends the balance and raises onGachaDone. The listener then calls back into
 * RefreshGachaEnd, RefreshCreditExchange or the score-up methods to show the result. Panels are
 * swapped through SwitchTo, which tracks currentNode and lastNode, and NGUIMask locks input for
 * fixed times while animations play.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Hex4 {
	public class GachaView : WireableView, IGachaView {
	
		/// <summary>
		/// Raised by DelayGachaDone with true when coins were spent and false when tickets were
		/// spent.
		/// </summary>
		public event Action<bool> onGachaDone;

		public event Action onCancel;
		public event Action onGachaAgain;
		public event Action onCoinShop; 
		public event Action<int> onCreditExchange;
		public event Action<int, int> onClickItemTip;
		/// <summary>
		/// Invoked with no null check from RefreshGachBtn and BackToBase, so a listener must be
		/// attached before Refresh runs.
		/// </summary>
		public event Action checkHasNewItem;
		public event Action outOfTicket;
		public event Action onCheckCreditExchange;
		public event Action<string> onRefreshAvatar;
		public event Action onRefreshScoreUp;

		/// <summary>
		/// Resource path prefix; RefreshGachaEnd appends the avatar id, so id 12 loads
		/// "gacha_unlock/unlock_12".
		/// </summary>
		private const string GACHA_UNLOCK_AVATAR = "gacha_unlock/unlock_";

		[HideInInspector]
		public IAvatarAnimationList avatarAnimationList { get; set; }

		[HideInInspector]
		public int coin { get; set; }

		[HideInInspector]
		public int ticket { get; set; }

		/// <summary>
		/// ticket_cost drives the balance checks, while ticket_cost_str is only written to
		/// ticketCostLabel, so the two must be set together.
		/// </summary>
		public int ticket_cost { get; set; }
		public string ticket_cost_str { get; set; }

		/// <summary>
		/// RefreshGachaEnd disables gachaAgainBtn when progressTotal + progressDelta reaches 100.
		/// </summary>
		public int progressTotal { get; set; }

		public int progressDelta { get; set; }

		[HideInInspector]
		public int cost { get; set; }

		/// <summary>
		/// Together with cost this gives the discount text in RefreshGachBtn; a value of 0 hides
		/// that calculation.
		/// </summary>
		[HideInInspector]
		public int originCost { get; set; }

		/// <summary>
		/// Picks the balance that DelayGachaDone spends. Both entry methods clear it, and only
		/// DelayCurrencyGacha's callback sets it to true.
		/// </summary>
		[HideInInspector]
		public bool isCurrencyGacha { get; set; }

		[HideInInspector]
		public IAudioService audioService { get; set; }
		public GameObject startGachaPanel;
		public GameObject endGachaPanel;
		public GameObject avatarItemPanel;
		public UIButton currencyGachaBtn;
		public UIButton ticketGachaBtn;
		public UILabel costLabel;
		public UILabel ticketLabel;
		public UILabel ticketCostLabel;
		public GameObject newItemTip;
		public GameObject itemAnimNode;

		public UITexture itemTexture;
		public UILabel itemNameLabel;
		public UILabel descLabel;
		public GachaProgressBar progressBar;

		public GachaProgressBar progressBarEnd;
		public GachaProgressBar progressBarRepeat;
		public GameObject creditExchageView;
		public UITexture[] creditExchageItems;
		public GameObject sellUpNode;
		

		public GAF.Core.GAFMovieClip gachaMC;
		public Animator gachaAnimator;
		public GameObject repeat_unlock_panel;
		public Animator repeatitemAnimation;
		public Animation unlockAvatarAnimation;
		public UI2DSprite unlock_avatar_head;
		public UILabel unlock_avatar_theme_label;

		public GameObject endLight;
		public GAF.Core.GAFMovieClip exchangeMaxAniamtion;
		public Animation[] exchangeItemsAnimation;
		public GameObject exchangeLight;
		
		public UILabel discountCost;
		public UIButton gachaAgainBtn;
		
		public GameObject creditUpNode1;
		public GameObject creditUpNode2;
		public GameObject rateUpNode;
		
		public GameObject[] rateUpAvatars;
		public GameObject[] rateUpThemes;

		public GachaItemTip itemTip;
		
		public GameObject happinessDetailBtn;
		public GameObject backBtn;

		/// <summary>
		/// The panel on screen and the one before it. SwitchTo and BackToBase update them, and
		/// Remove clears them.
		/// </summary>
		private GameObject currentNode;
		private GameObject lastNode;

		private bool isCreditUp;
		private bool isRateUp;
		
		public float gotNewItemLockTime;

		public float repeatAnimationDelay;
		public float repeatAnimationPlayTime;
		public float repeatAnimationLockTime;

		public float unlockAvatarAniLockTime;
		public float unlockAvatarAniDelay;
		public float unlockAvatarAniPlayTime;
		
		/// <summary>
		/// Frame of gachaMC at which the result is started, used by the frame trigger and by
		/// SkipSwfMC.
		/// </summary>
		public int skipFrame;

		public float repeat2ExchangeDelay;
		public float newItem2ExchangeDelay;
		public float newAvatar2ExchangeDelay;

		public float exchangeMCDelay;
		public float itemAnimationDelay;
		public float itemIntervalDelay;

		public UILabel themeNameLabel;
		public GameObject avatarContainer;


		public GachaItemScoreUp normalScoreUp;
		public GachaItemScoreUp skillScoreUp;
		public GachaItemScoreUp chargeSpeedUp;
		
		/// <summary>
		/// Index 0 feeds normalScoreUp, 1 feeds skillScoreUp and 2 feeds chargeSpeedUp, so at least
		/// three entries are expected.
		/// </summary>
		private List<int> _oldScoreLevel = new List<int>();
		private List<int> _newScoreLevel = new List<int>();

		public List<int> oldScoreLevel {
			get {
				return _oldScoreLevel;
			}
			set {
				_oldScoreLevel = value;
			}
		}

		public List<int> newScoreLevel {
			get {
				return _newScoreLevel;
			}
			set {
				this._newScoreLevel = value;
			}
		}
		
		public Animator flyStartAniamtor;
		public Animator stampAnimator;
		
		public UILabel totalScoreLabel;
		
		public GameObject scoreUpSprite;

		/// <summary>
		/// When true, PlayAnimation also plays the stamp animation.
		/// </summary>
		private bool isFullSet;
		public bool isNewItem { get; set; }
		public bool isNewAvatar { get; set; }
		
		private bool isDelayShowExchange;

		public float playStarFlyDelay;
		public float playUpdateAvatarDelay;
		public float playStampDelay;
		public float playScoreLevelUpDleay;
		public float closeScoreUpdelay;

		public float levelUpInterval;

		public override void Remove() {
			currentNode = null;
			lastNode = null;
		}
		/// <summary>
		/// Ids are turned into zero-based indexes with id % 100 - 1, so 203 selects element 2. A
		/// rateUpAvatar of 0 or less hides rateUpNode and leaves the avatar objects as they are.
		/// The theme is always applied, and 0 gives index -1, which hides every theme object.
		/// </summary>
		public void SetActivity(bool creditUp, int rateUpAvatar, int rateUpTheme) {
			isCreditUp = creditUp;
			creditUpNode1.SetActive(creditUp);
			creditUpNode2.SetActive(creditUp);
			
			isRateUp = (rateUpAvatar > 0);
			rateUpNode.SetActive(isRateUp);
			int avatarIndex = 0;
			if(isRateUp) {
				avatarIndex = rateUpAvatar % 100 - 1;
				for(int i = 0; i < rateUpAvatars.Length; i++) {
					rateUpAvatars[i].SetActive(i == avatarIndex);
				}
			}
			int themeIndex = rateUpTheme % 100 - 1;
			
			for(int i = 0; i < rateUpThemes.Length; i++) {
				rateUpThemes[i].SetActive(i == themeIndex);
			}
			
		}

		/// <summary>
		/// Discount is computed in integers and truncates: originCost 300 and cost 240 give
		/// 60*100/300 = 20, so "20%OFF". It is skipped when either value is 0, which avoids
		/// dividing by zero.
		/// </summary>
		private void RefreshGachBtn ()
		{
			if(originCost != 0 && cost != 0) {
				discountCost.text = (originCost - cost)*100/originCost + "%OFF";
				discountCost.gameObject.SetActive(originCost != cost);

			} 
				currencyGachaBtn.gameObject.SetActive(true);
				ticketGachaBtn.gameObject.SetActive(true);
			costLabel.text = cost.ToString ();
			ticketLabel.text = ticket.ToString ();
			ticketCostLabel.text = ticket_cost_str;

			// Only the look of the buttons changes here; CurrencyGacha and TicketGacha check the
			// balance again and send a short balance to onCoinShop or outOfTicket.
			if (coin >= cost) {
				currencyGachaBtn.SetState (UIButtonColor.State.Normal, true);
			} else {
				currencyGachaBtn.SetState (UIButtonColor.State.Disabled, true);
			}
			
			if (ticket >= ticket_cost) {
				ticketGachaBtn.SetState (UIButtonColor.State.Normal, true);
			} else {
				ticketGachaBtn.SetState (UIButtonColor.State.Disabled, true);
			}

			checkHasNewItem ();
		}

		/// <summary>
		/// progressBar gets the sum with a delta of 0, while the end and repeat bars get total and
		/// delta separately.
		/// </summary>
		public void RefreshProgressBar(int total, int delta)
		{
			progressBar.RefreshProgressBar(total + delta, 0, 100);
			progressBarEnd.RefreshProgressBar(total, delta, 100);
			progressBarRepeat.RefreshProgressBar(total, delta, 100);
		}

		public void ResetGacha() {
			endLight.SetActive(false);
			exchangeLight.SetActive(false);
			BackToBase();
			
		}

		/// <summary>
		/// The flag is cleared here and set again only inside SetState(2)'s callback, so a coin
		/// draw is marked as such only once the animation starts.
		/// </summary>
		public void CurrencyGacha() {
			NGUIMask.CurrentInstance.LockUI(0.6f);
			isCurrencyGacha = false;

			if (coin >= cost) {
				StartCoroutine(DelayCurrencyGacha());
			} else {
				onCoinShop ();
			}
		}

		public void TicketGacha() {
			NGUIMask.CurrentInstance.LockUI(0.6f);
			isCurrencyGacha = false;

			if (ticket >= ticket_cost) {
				StartCoroutine(DelayTicketGacha());
			} else {
				outOfTicket ();
			}
		}

		/// <summary>
		/// SetState case 2 runs the callback before starting the tap animation, so the flag is
		/// settled before any later StartGacha reads it.
		/// </summary>
		private IEnumerator DelayCurrencyGacha(float delay = 0) {
			yield return new WaitForSeconds(delay);
			SetState(2, () => {
				isCurrencyGacha = true;
			});
			
		}

		private IEnumerator DelayTicketGacha(float delay = 0) {
			yield return new WaitForSeconds(delay);
			SetState(2, () => {
				isCurrencyGacha = false;
			});
			
		}

		public void StartGacha (float delayTime = 0f)
		{
			StartCoroutine (DelayGachaDone (delayTime));
		}
	
		/// <summary>
		/// Loads the prefab from Resources and instantiates it; a path with no prefab makes
		/// Instantiate fail.
		/// </summary>
		private GameObject GetMypageAniPrefab(string name) {
			string path = "Prefabs/MyPage/Animation/" + name;
			GameObject obj = (GameObject)Resources.Load(path);
			GameObject avatar = (GameObject)Instantiate(obj);
			return avatar;
		}

		/// <summary>
		/// Only the body layer is used: its animation name picks the prefab and its fpaps becomes
		/// the clip's target frame rate.
		/// </summary>
		private GameObject AddAnimation(IAvatarAnimation ani, GameObject parent) {
			GameObject movieClip = null;
			
			IAnimationLayer bodylayer = ani.GetAnimationLayerByItemID( AvatarAnimation.BODY_ITEM_ID);

			movieClip = GetMypageAniPrefab( bodylayer.animationName);
			movieClip.transform.SetParent(parent.transform);
			movieClip.transform.localScale = new Vector3(1, 1, 1);
			movieClip.transform.localPosition = new Vector3(0, 0, 0);
			GAF.Core.GAFMovieClip mc = movieClip.GetComponent<GAF.Core.GAFMovieClip>();
			mc.settings.targetFPS = (uint)bodylayer.fpaps;
			
			return movieClip;		
		}

		/// <summary>
		/// isExist takes the duplicate path: back button, repeat animation, and progress bars
		/// refreshed at the end of that animation. Otherwise it takes the new-item path: detail
		/// button, new-item tip, unlock animation for a new avatar (or a plain input lock),
		/// doneCbk, and an immediate bar refresh. doneCbk is called only on this second path.
		/// </summary>
		public void RefreshGachaEnd(bool isExist, IAvatarItem item, string itemName, bool isNewAvatar, int avatarID, string itemDesc, string newAvatarThemeName, Action doneCbk = null)
		{
			audioService.Play(AudioId.GachaResult, true);
			int totalProgress = progressTotal + progressDelta;
			// For example, total 80 and delta 20 give 100, so drawing again is disabled.
			if (totalProgress >= 100)
			{
				gachaAgainBtn.isEnabled = false;
			}
			else
			{
				gachaAgainBtn.isEnabled = true;
			}
			endLight.SetActive(false);
			NGUITools.DestroyChildren(itemAnimNode.transform);
			// Shows the end panel; the item animation is added later by DelayPlayEndLight.
			SetState(1, null);
			itemNameLabel.text = itemName;
			
			NGUITools.LoadNGUITexture ("AvatarScreenItems/" + item.icon_name, itemTexture);

			if (isNewAvatar)
			{
				Sprite unlockAvatarHead = (Sprite) Resources.Load(GACHA_UNLOCK_AVATAR + avatarID, typeof(Sprite));
				unlock_avatar_head.sprite2D = unlockAvatarHead;
				unlock_avatar_theme_label.text = newAvatarThemeName;
			}
	
			descLabel.text = itemDesc;
			
			if (isExist)
			{
				happinessDetailBtn.SetActive(false);
				backBtn.SetActive(true);
				newItemTip.gameObject.SetActive(false);
				StartCoroutine(PlayRepeatAvatarAnimation());
			}
			else
			{
				happinessDetailBtn.SetActive(true);
				backBtn.SetActive(false);
				newItemTip.gameObject.SetActive(true);
				if (isNewAvatar)
				{
					StartCoroutine(PlayUnlockAvatarAnimation());
				}
				else
				{
					NGUIMask.CurrentInstance.LockUI(gotNewItemLockTime);
				}

				if (doneCbk != null)
				{
					doneCbk();	
				}

				RefreshProgressBar(progressTotal, progressDelta);				
			}
			StartCoroutine(DelayPlayEndLight(item));
		}

		/// <summary>
		/// The 0.7 s wait is longer than SwitchWindow's 0.3 s hide/show sequence, so the clip and
		/// light appear once the end panel is showing. An item whose anim is 0 gets only the light.
		/// </summary>
		private IEnumerator DelayPlayEndLight(IAvatarItem item)
		{
			yield return new WaitForSeconds(0.7f);
			if (item != null && item.anim != 0)
			{
				IAvatarAnimation anim = avatarAnimationList.GetAnimationByID(item.anim);
				AddAnimation(anim, itemAnimNode);
			}
			endLight.SetActive(true);
		}

		/// <summary>
		/// Timeline: lock input, wait repeatAnimationDelay, show the overlay, wait 0.3 s, swap to
		/// the repeat bar and play, wait repeatAnimationPlayTime, then restore the end bar and
		/// refresh the values.
		/// </summary>
		private IEnumerator PlayRepeatAvatarAnimation()
		{
			NGUIMask.CurrentInstance.LockUI(repeatAnimationLockTime);
			yield return new WaitForSeconds(repeatAnimationDelay);
			repeat_unlock_panel.SetActive(true);
			yield return new WaitForSeconds(0.3f);
			progressBarEnd.gameObject.SetActive(false);
			progressBarRepeat.gameObject.SetActive(true);
			repeatitemAnimation.gameObject.SetActive(true);
			yield return new WaitForSeconds(repeatAnimationPlayTime);
			repeatitemAnimation.gameObject.SetActive(false);
			progressBarEnd.gameObject.SetActive(true);
			progressBarRepeat.gameObject.SetActive(false);
			repeat_unlock_panel.SetActive(false);
			
			RefreshProgressBar(progressTotal, progressDelta);
			yield return new WaitForSeconds(2f);
			int totalProgress = progressTotal + progressDelta;
		}

		/// <summary>
		/// Same overlay timing as the repeat animation, but it shows the unlock clip and leaves the
		/// progress bars alone.
		/// </summary>
		private IEnumerator PlayUnlockAvatarAnimation()
		{
			NGUIMask.CurrentInstance.LockUI(unlockAvatarAniLockTime);
			yield return new WaitForSeconds(unlockAvatarAniDelay);
			repeat_unlock_panel.SetActive(true);
			yield return new WaitForSeconds(0.3f);
			unlockAvatarAnimation.gameObject.SetActive(true);
			yield return new WaitForSeconds(unlockAvatarAniPlayTime);
			unlockAvatarAnimation.gameObject.SetActive(false);
			repeat_unlock_panel.SetActive(false);
		}
	
		/// <summary>
		/// Puts the start panel back without animation: it is activated, its scale and colour are
		/// reset, and both node references point to it before the other panels are hidden.
		/// </summary>
		public override void Refresh ()
		{
			// Each time the exchange clip stops, PlayExchangeItemAnimation restarts it from frame
			// 40.
			exchangeMaxAniamtion.on_stop_play += PlayExchangeItemAnimation;

			startGachaPanel.SetActive (true);
			ResetState (startGachaPanel);
			currentNode = startGachaPanel;
			lastNode = startGachaPanel;
			endGachaPanel.SetActive (false);
			creditExchageView.SetActive (false);
			
			RefreshGachBtn ();
		}

		public void RefreshShowAvatar(ICharacterInfo avatar, List<IAvatarItem> items, IAvatarAnimation animation) {
			
		}

		/// <summary>
		/// Destroy takes effect at the end of the frame, so childCount stays fixed while the loop
		/// runs.
		/// </summary>
		private void RemoveOldSkeletonAnimation(GameObject gameObj)
		{
			for(int i = 0; i < gameObj.transform.childCount; i++) 
			{
				GameObject subObj = gameObj.transform.GetChild(i).gameObject;			
				Destroy(subObj);
			}
		}

		/// <summary>
		/// After 10 seconds it returns to the start state; SetState cases 0 and 2 stop it by name.
		/// </summary>
		private IEnumerator DelayResetGacha ()
		{
			yield return new WaitForSeconds (10);
			SetState (0, null);
		}

		/// <summary>
		/// States follow the STATE_* constants. Case 2 does not switch panels: it runs doneAction
		/// at once, sets the animator state to 1 and loops the "tap" sequence, with Replay
		/// restarting the clip each time it stops.
		/// </summary>
		public void SetState (int state, Action doneAction)
		{
			switch (state) {
			case 0:
				StopCoroutine ("DelayResetGacha");
				
				// Button state is refreshed before the start panel is shown again, so it reflects
				// the balance after the draw.
				RefreshGachBtn ();
				SwitchTo (startGachaPanel, doneAction);	
				NGUITools.DestroyChildren(itemAnimNode.transform);
				
				NGUITools.DestroyChildren(avatarContainer.transform);
				break;
			case 1:
				NGUITools.DestroyChildren(itemAnimNode.transform);
				SwitchTo (endGachaPanel, doneAction);
				break;
			case 2:
				NGUITools.DestroyChildren(itemAnimNode.transform);
				StopCoroutine ("DelayResetGacha");
				if (doneAction != null) {
					doneAction ();
				}
				gachaAnimator.SetInteger(STATE, 1);
				gachaMC.setSequence("tap", true);
				gachaMC.gotoAndPlay(1);
				
				gachaMC.on_stop_play += Replay;
				break;
			case 3:
				SwitchTo (avatarItemPanel, doneAction);
				NGUITools.DestroyChildren(itemAnimNode.transform);
				break;
			}
		}

		/// <summary>
		/// Attached by SetState(2) and detached by TapSwfMC, SwfEnd and DelaySwfEnd; while
		/// attached, the tap loop replays with its start sound.
		/// </summary>
		private void Replay(GAFInternal.Core.IGAFMovieClip mc)
		{
			audioService.Play(AudioId.GachaStart, true);
			gachaMC.gotoAndPlay(1);
		}

		/// <summary>
		/// Acts only when the clip is more than two frames before skipFrame; with skipFrame 60,
		/// frames below 58 qualify. DelaySwfEnd runs on its own up to its first yield, so it
		/// removes the frame trigger before the jump and StartGacha is called only here.
		/// </summary>
		public void SkipSwfMC() {
			if(gachaMC.currentFrameNumber < skipFrame - 2) {
				gachaAnimator.SetInteger(STATE, 3);

				StartCoroutine(DelaySwfEnd());
				
				gachaMC.gotoAndPlay((uint)skipFrame);
				StartGacha(0);
			}
		}

		/// <summary>
		/// The success sound is queued 1.1 s later on the main thread. Replay is swapped for SwfEnd
		/// so the "go" sequence ends instead of looping, and the trigger at skipFrame starts the
		/// result.
		/// </summary>
		public void TapSwfMC()
		{
			NGUIMask.CurrentInstance.LockUI(0.7f);
			Loom.QueueOnMainThread(PlaySuccessAudio, 1.1f);

			gachaAnimator.SetInteger(STATE, 2);
			
			gachaMC.setSequence("go", true);
			gachaMC.gotoAndPlay(1);

			gachaMC.on_stop_play -= Replay;
			gachaMC.on_stop_play += SwfEnd;
			gachaMC.addTrigger(OnFrameTrigger, (uint)skipFrame);
		}

		/// <summary>
		/// Removes itself first so a frame trigger fires only once per draw.
		/// </summary>
		private void OnFrameTrigger (GAFInternal.Core.GAFBaseClip mc)
		{
			gachaMC.removeTrigger(OnFrameTrigger, (uint)skipFrame);
			gachaAnimator.SetInteger(STATE, 3);
			StartGacha(0);
		}

		/// <summary>
		/// Sets animator state 4 and rewinds the clip to the first "tap" frame, stopped, with every
		/// handler detached.
		/// </summary>
		private void SwfEnd(GAFInternal.Core.IGAFMovieClip mc)
		{
			gachaAnimator.SetInteger(STATE, 4);
			gachaMC.on_stop_play -= SwfEnd;
			gachaMC.on_stop_play -= Replay;
			gachaMC.removeTrigger(OnFrameTrigger, (uint)skipFrame);
			gachaMC.setSequence("tap", true);
			gachaMC.gotoAndStop(1);			
		}
		
		/// <summary>
		/// Handlers are removed at once; the reset to the stopped "tap" frame happens 2 seconds
		/// later.
		/// </summary>
		private IEnumerator DelaySwfEnd()
		{
			gachaMC.on_stop_play -= SwfEnd;
			gachaMC.on_stop_play -= Replay;
			gachaMC.removeTrigger(OnFrameTrigger, (uint)skipFrame);
			yield return new WaitForSeconds(2);
			gachaAnimator.SetInteger(STATE, 4);
			gachaMC.setSequence("tap", true);
			gachaMC.gotoAndStop(1);			
		}

		/// <summary>
		/// Spends from the balance chosen by isCurrencyGacha and raises onGachaDone. For example,
		/// coin 500 and cost 300 leave 200 and raise true. If the balance falls short, no event is
		/// raised and only the buttons are refreshed.
		/// </summary>
		private IEnumerator DelayGachaDone(float delayTime = 0)
		{
			yield return new WaitForSeconds (delayTime);
			if (isCurrencyGacha) {
			
				if (coin >= cost)
				{
					coin -= cost;
					onGachaDone.Invoke (true);					
				}

			} else if (!isCurrencyGacha) {
				if (ticket >= ticket_cost)
				{
					ticket -= ticket_cost;
					onGachaDone.Invoke (false);					
				}
			}
			RefreshGachBtn ();

		}

		/// <summary>
		/// Locks input for 0.6 s, then hands onCancel to DelayInvoke.
		/// </summary>
		public void OnCancel ()
		{
			NGUIMask.CurrentInstance.LockUI (0.6f);
	
			StartCoroutine (DelayInvoke (onCancel));
		}

		/// <summary>
		/// Only the items are passed on; the two flags are not used by this path.
		/// </summary>
		public void RefreshCreditExchange(IAvatarItem[] items, bool isNewItem, bool isNewAvatar)
		{
			StartCoroutine(DelayRefreshCreditExchange(items));
		}

		/// <summary>
		/// Sequence: hide the item animations, switch to the exchange view and clear the old
		/// avatars; after 0.6 s show the light; after exchangeMCDelay fill the slots and play the
		/// clip; after itemAnimationDelay reveal one item animation every itemIntervalDelay.
		/// </summary>
		private IEnumerator DelayRefreshCreditExchange(IAvatarItem[] items)
		{
			for (int i = 0; i < exchangeItemsAnimation.Length; i++)
			{
				Animation tmp = exchangeItemsAnimation[i];
				tmp.gameObject.SetActive(false);
			}
			exchangeLight.SetActive(false);
			SwitchTo(creditExchageView);
			NGUITools.DestroyChildren(itemAnimNode.transform);
			
			NGUITools.DestroyChildren(avatarContainer.transform);
		
			yield return new WaitForSeconds(0.6f);
			exchangeLight.SetActive(true);
			
			exchangeMaxAniamtion.gameObject.SetActive(true);
			yield return new WaitForSeconds(exchangeMCDelay);
			for (int i = 0; i < creditExchageItems.Length; i++) {
				UITexture sprite = creditExchageItems[i];
				// Slots beyond the item count are hidden, so 3 slots with 2 items hide the third.
				// The texture is named after the item id so that OnClickCreditItem can read it
				// back.
				if (i < items.Length)
				{
					IAvatarItem item = items[i];
					
					sprite.gameObject.SetActive(true);
					NGUITools.LoadNGUITexture ("AvatarScreenItems/" + item.icon_name, sprite);
					sprite.name = item.id.ToString();
				}
				else
				{
					sprite.gameObject.SetActive(false);
				}
			}
			
			exchangeMaxAniamtion.gotoAndPlay(1);
				
			yield return new WaitForSeconds(itemAnimationDelay);
			
			for (int i = 0; i < exchangeItemsAnimation.Length; i++)
			{
				Animation tmp = exchangeItemsAnimation[i];
				tmp.gameObject.SetActive(true);
				yield return new WaitForSeconds(itemIntervalDelay);
			}
	
		}

		private void PlayExchangeItemAnimation(GAFInternal.Core.IGAFMovieClip mc)
		{
	
			// Restarts from frame 40, so after the first full play only frames 40 onward loop.
			exchangeMaxAniamtion.gotoAndPlay(40);
		}

		/// <summary>
		/// Any exception, from a name that is not a number or from the listener, is caught and
		/// dropped, and nothing further happens.
		/// </summary>
		public void OnClickCreditItem (GameObject itemObj)
		{

			try {
				int itemID = int.Parse (itemObj.name.Trim ());
				RefreshProgressBar(0, 0);
				onCreditExchange (itemID);
			} catch (Exception) {
			}
		}

		/// <summary>
		/// "TipBt1" to "TipBt3" select arrows 1 to 3, and any other name keeps 1. A name that is
		/// not a number throws here, as nothing catches it.
		/// </summary>
		public void OnClickItemTip (GameObject itemObj, GameObject itemTip)
		{
			
			int arrowIndex = 1;
			int itemID = int.Parse(itemObj.name.Trim());

			switch(itemTip.name) {
				case "TipBt1":
					arrowIndex = 1;
					break;

				case "TipBt2":
					arrowIndex = 2;
					break;

				case "TipBt3":
					arrowIndex = 3;
					break;
			}
			
			onClickItemTip (itemID, arrowIndex);
		}
		
		public void ShowItemTip (int index, string itemName, string themeName, List<string> scoreUp, int avatar_id)
		{
			itemTip.Set(itemName, themeName);			
			itemTip.SetScoreUp(scoreUp);
			itemTip.gameObject.SetActive(true);
			itemTip.SetAvatar(avatar_id);
			itemTip.ShowArrow(index);
		}
		
		public void HideItemTip() {
			itemTip.gameObject.SetActive(false);
		}

		/// <summary>
		/// Does nothing if the start panel is already current. Unlike SwitchTo, it leaves the
		/// lights on; ResetGacha turns them off before calling it.
		/// </summary>
		public void BackToBase ()
		{
			if (currentNode == startGachaPanel) {
				return;
			}
			StartCoroutine(SwitchWindow(currentNode, startGachaPanel, null));
			lastNode = currentNode;
			currentNode = startGachaPanel;
			checkHasNewItem();
			
		}
		
		/// <summary>
		/// The node references change at once while the animation runs in a coroutine, so a second
		/// call within 0.3 s treats the new node as the old one.
		/// </summary>
		public void SwitchTo (GameObject newNode, Action showAction = null)
		{
			exchangeLight.SetActive(false);
			endLight.SetActive(false);
			StartCoroutine(SwitchWindow(currentNode, newNode, showAction));
			lastNode = currentNode;
			currentNode = newNode;
		}

		/// <summary>
		/// Hides the old node, waits 0.2 s, shows the new one, waits 0.1 s, then runs the callback.
		/// Nodes with no Animator are skipped, so they are neither activated nor hidden.
		/// </summary>
		private IEnumerator SwitchWindow (GameObject oldNode, GameObject newNode, Action showAction)
		{
			
			TriggerAnimation (oldNode, ANIMATION_STATE_TRIGGER_HIDE);
			yield return new WaitForSeconds (0.2f);
			
			TriggerAnimation (newNode, ANIMATION_STATE_TRIGGER_SHOW);
			yield return new WaitForSeconds (0.1f);

			if (showAction != null) {
				showAction ();
			}
		}

		private void ResetState (GameObject obj)
		{
			obj.transform.localScale = Vector3.one;
			UIWidget uiWidget = obj.GetComponent<UIWidget> ();
			if (uiWidget) {
				uiWidget.color = Color.white;                    
			}

		}

		/// <summary>
		/// Both triggers are cleared before setting the new one, because an Animator trigger stays
		/// set until consumed and a leftover one from an earlier switch could fire.
		/// </summary>
		private void TriggerAnimation (GameObject obj, string trigger)
		{
			Animator anim = obj.GetComponent<Animator> ();
			if (anim == null)
				return;
			obj.SetActive (true);
			anim.ResetTrigger (ANIMATION_STATE_TRIGGER_HIDE);
			anim.ResetTrigger (ANIMATION_STATE_TRIGGER_SHOW);
			anim.SetTrigger (trigger);
		}

		/// <summary>
		/// When all items are out, both draw buttons and the progress bar are disabled and the
		/// sold-out node is shown.
		/// </summary>
		public void SetSellUp (bool all_out)
		{
			currencyGachaBtn.isEnabled = !all_out;
			ticketGachaBtn.isEnabled = !all_out;
			progressBar.SetEnable(!all_out);
			sellUpNode.SetActive(all_out);
		}

		private IEnumerator DelaySwitchToStart(float delayTime)
		{
			yield return new WaitForSeconds(delayTime);
			onCheckCreditExchange();

		}

		/// <summary>
		/// Trigger names expected on every panel Animator used by SwitchWindow.
		/// </summary>
		private const string ANIMATION_STATE_TRIGGER_HIDE = "Hide";
		private const string ANIMATION_STATE_TRIGGER_SHOW = "Show";
		
		public const int STATE_START = 0;
		public const int STATE_END = 1;
		public const int STATE_ANI = 2;
		public const int STATE_SCOREUP = 3;
		/// <summary>
		/// Integer parameter on gachaAnimator, flyStartAniamtor and stampAnimator: 0 is reset, 1 is
		/// tap or play, 2 is go, 3 is the result frame and 4 is the end.
		/// </summary>
		const string STATE = "state";

		/// <summary>
		/// DestroyImmediate removes the object in the same frame rather than at the end of it.
		/// </summary>
		public void DeleteGAF(GAF.Core.GAFMovieClip mc) {
			if(mc != null) {
				DestroyImmediate(mc.gameObject);
				mc = null;
			}
		}

		private void DestroyAllGAF() {
			DeleteGAF(exchangeMaxAniamtion);
			DeleteGAF(gachaMC);
		}

		private void OnDestroy() {
			ResourcesReloadManager.RemoveAllGafMovies(this.gameObject);
		}

		public string themeName
		{
			set
			{
				themeNameLabel.text = value;	
			}
		}

		/// <summary>
		/// Returns the star and stamp animators to state 0 and removes the shown avatar.
		/// </summary>
		public void Reset() {
			flyStartAniamtor.SetInteger(STATE, 0);
			stampAnimator.SetInteger(STATE, 0);
			
			NGUITools.DestroyChildren(avatarContainer.transform);

		}
		
		/// <summary>
		/// The waits add up in order: star delay (new items only), avatar delay, stamp delay (full
		/// sets only), then the score delay before onRefreshScoreUp. The star and stamp coroutines
		/// are started and not waited for.
		/// </summary>
		private IEnumerator PlayAnimation() {
			
			if(isNewItem) {
				yield return new WaitForSeconds(playStarFlyDelay);
				StartCoroutine(PlayStarFlying());
			}
			
			yield return new WaitForSeconds(playUpdateAvatarDelay);
			
			UpdateAvatarAni();
			
			if(isFullSet) {
				yield return new WaitForSeconds(playStampDelay);
				
				StartCoroutine(PlayStampAni());
			}
			
			yield return new WaitForSeconds(playScoreLevelUpDleay);
			
			onRefreshScoreUp();
		}

		private IEnumerator PlayStarFlying() {

			audioService.Play(AudioId.GachaStar, true);
			flyStartAniamtor.SetInteger(STATE, 1);
			
			yield break;
		}
		
		/// <summary>
		/// Passes "combo" to the listener, which is expected to call back into RefreshAvatar.
		/// </summary>
		private void UpdateAvatarAni() {
			onRefreshAvatar("combo");
		}
		
		private IEnumerator PlayStampAni() {
			stampAnimator.SetInteger(STATE, 1);
			yield break;
		}
		
		/// <summary>
		/// Expects a prefab at "Prefabs/Avatar/&lt;id&gt;" carrying a FrameAnimation. The layers
		/// come from the animation for the given items and miniID, and the object is named after
		/// the avatar id.
		/// </summary>
		private void AddAvatarTo(int avatarID, List<int> items, IAvatarAnimation animation, Transform parent, Vector3 scale, int miniID) {
			GameObject obj = GetAvatarByID(avatarID);
			
			FrameAnimation animationAvatar = obj.GetComponent<FrameAnimation>();
			IAvatarAnimation ani = animation;
			Dictionary<int, IAnimationLayer> dict = ani.GetFrameAnimation(items, miniID);
			animationAvatar.SetAnimationLayer(dict, 70, true);
			obj.transform.SetParent(parent);
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localScale = scale;
			obj.gameObject.SetActive(true);
			
			obj.name = avatarID.ToString();
		}
		
		private GameObject GetAvatarByID(int id) {
			
			string path = "Prefabs/Avatar/" + id.ToString();
			GameObject obj = (GameObject)Resources.Load(path);
			GameObject avatar = (GameObject)Instantiate(obj);
			return avatar;
		}
		
		/// <summary>
		/// Clears the container first so that only one avatar is shown, drawn at double scale.
		/// </summary>
		public void RefreshAvatar(ICharacterInfo avatar, List<int> items, int miniID, IAvatarAnimation animation) {
			NGUITools.DestroyChildren(avatarContainer.transform);
			
			AddAvatarTo(avatar.id, items, animation, avatarContainer.transform, new Vector3(2f, 2f, 1f), miniID);
		}
		
		/// <summary>
		/// Resets each score item to its old level before the count-up plays.
		/// </summary>
		public void ResetScoreUpView(List<int> oldLevel) {
			normalScoreUp.Reset(oldLevel[0]);
			skillScoreUp.Reset(oldLevel[1]);
			chargeSpeedUp.Reset(oldLevel[2]);
		}

		/// <summary>
		/// The animation starts only if some stat rises. Old [2,3,1] and new [2,4,1] give a diff of
		/// 1 and run it; equal or lower levels start nothing.
		/// </summary>
		public void RefreshScoreUp(List<int> oldlevel, List<int> newLevel)
		{
			
			int maxLevelUp = 0;
			int maxLevelUpCount = -1;
			
			for(int i = 0; i < oldlevel.Count; i++) {
				int diff = newLevel[i] - oldlevel[i];
				if(diff > maxLevelUp) {
					maxLevelUp = diff;
					maxLevelUpCount++;
				}
			}
				
			if(maxLevelUp > 0) {
					StartCoroutine(DelayRefreshScoreUp(oldlevel, newLevel));
			}
		}

		/// <summary>
		/// The arguments are copied before oldScoreLevel is cleared, because a caller may pass that
		/// same list and clearing it would empty the values being read. oldScoreLevel then takes
		/// the new levels, so the next opening starts from them.
		/// </summary>
		private IEnumerator DelayRefreshScoreUp(List<int> oldlevel, List<int> newLevel)
		{
			List<int> tmpOldLevel = new List<int>();
			tmpOldLevel.AddRange(oldlevel);
			List<int> tmpNewLevel = new List<int>();
			tmpNewLevel.AddRange(newLevel);
			
			oldScoreLevel.Clear();
			oldScoreLevel.AddRange(newScoreLevel);
			
			// Each count-up runs on its own score item, which is why OnCloseScoreUp's
			// StopAllCoroutines on those items stops them.
			normalScoreUp.StartCoroutine(DelayRefreshEvery(normalScoreUp, tmpOldLevel[0], tmpNewLevel[0]));
			skillScoreUp.StartCoroutine(DelayRefreshEvery(skillScoreUp, tmpOldLevel[1], tmpNewLevel[1]));
			chargeSpeedUp.StartCoroutine(DelayRefreshEvery(chargeSpeedUp, tmpOldLevel[2], tmpNewLevel[2]));
			
			yield break;
		}

		/// <summary>
		/// Waits for the item's count-up from start to end, then tells it the level-up is over.
		/// </summary>
		private IEnumerator DelayRefreshEvery(GachaItemScoreUp scoreUpItem, int start, int end) {
			
			yield return scoreUpItem.StartCoroutine(scoreUpItem.AnimatorScoreUp(start, end));
			scoreUpItem.LevelUpOver();
		}
		
		/// <summary>
		/// Shows the panel at the old levels, waits 1 s for the switch, then plays the sequence.
		/// </summary>
		private IEnumerator DelayRefreshAvatarItemScoeUI(float delayTime)
		{
			yield return new WaitForSeconds(delayTime);
			ResetScoreUpView(oldScoreLevel);
			SwitchTo(avatarItemPanel);
			yield return new WaitForSeconds(1f);
			
			StartCoroutine(PlayAnimation());
		}
		
		public void RefreshAvatarScorePanel(bool isNewItem, bool isNewAvatar, bool isDelayShowExchange, bool isFullset) {
			
			this.isNewItem = isNewItem;
			this.isNewAvatar = isNewAvatar;
			this.isFullSet = isFullset;
			this.isDelayShowExchange = isDelayShowExchange;
			
			// Shows the sum of the first three new levels; [3,2,4] displays "9".
			totalScoreLabel.text = (newScoreLevel[0] + newScoreLevel[1] + newScoreLevel[2]).ToString() + string.Empty;

			if(isNewItem) {
				scoreUpSprite.SetActive(true);
			} else {
				scoreUpSprite.SetActive(false);
			}
		}

		/// <summary>
		/// Locks input for 1.5 s, lets the listener decide whether the exchange view follows, then
		/// clears the score panel.
		/// </summary>
		public void BackToStart()
		{
			NGUIMask.CurrentInstance.LockUI(1.5f);
			onCheckCreditExchange();
			Reset();
		}
		
		/// <summary>
		/// The 1 s lock covers the 1 s wait in DelayRefreshAvatarItemScoeUI.
		/// </summary>
		public void OnOpenScoreUp() {
			NGUIMask.CurrentInstance.LockUI(1f);
			StartCoroutine(DelayRefreshAvatarItemScoeUI(0f));
			
		}
		
		/// <summary>
		/// Does nothing unless the score panel is active; the count-ups are stopped before
		/// returning.
		/// </summary>
		public void OnCloseScoreUp() {
			
			if(avatarItemPanel.activeSelf) {
				NGUIMask.CurrentInstance.LockUI(1f);
				normalScoreUp.StopAllCoroutines();
				chargeSpeedUp.StopAllCoroutines();
				skillScoreUp.StopAllCoroutines();
				
				BackToStart();
			}
		}

		/// <summary>
		/// Queued from TapSwfMC through Loom with a 1.1 s delay.
		/// </summary>
		private void PlaySuccessAudio() {
			audioService.Play(AudioId.GachaOpen, true);
		}
	}

}
