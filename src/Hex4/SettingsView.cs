/*
 * Drives a settings panel: it fills labels, buttons and profile images from properties that a
 * controller sets beforehand, and turns button clicks into events the controller subscribes to.
 * Sub-panels (base, rename, language and others) are swapped by Animator Show and Hide triggers,
 * while two fields remember the current and the previous panel and so give one step of back
 * history. Most click handlers first lock input through the UI mask for a short time, then raise
 * their event. Rename input is checked against a lowercase blacklist loaded from a text resource
 * in Start, so Start must run before a rename is confirmed.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

namespace Alsanor.Hex4 {
	public class SettingsView: WireableView, ISettingsView {
		private const string ANIMATION_STATE_TRIGGER_HIDE = "Hide";
		private const string ANIMATION_STATE_TRIGGER_SHOW = "Show";

		public UIButton faceBookBtn;
		public GameObject faceBookMask;
		public UIInput nameInput;
		public UILabel nameLabel;
		public UILabel fbNameLabel;
		public UI2DSprite profile_sprite;
		public UISprite profile_local;
		public UILabel invite_id_label;
		public UILabel currencyFreeLabel;
		public UILabel currencyBuyLabel;
		public UILabel currencyTotalLabel;
		public GameObject baseNode;
		public GameObject RecordNode;
		public GameObject RenameNode;
		public GameObject langOptionNode;
		public UILabel versionLabel;
		public OptionButtonView soundOption;
		public OptionButtonView musicOption;
		public UILabel userIDLabel;
		public GameObject GMPanel;
        public UIButton GPLoginBtn;
        public UIButton GCLoginBtn;
        public UILabel gp_login_label;
        public UILabel gc_login_label;
		public GameObject logoutNode;
		public Transform renameBt;
		public Transform copyBt;
        public GameObject fbInfoNode;

        /// <summary>
        /// Layout positions of the rename and copy buttons, cached in Start and used as the base
        /// for the offsets applied in RefreshFacebookInfo.
        /// </summary>
        private Vector3 renameBtPos;
        private Vector3 copyBtPos;

		/// <summary>
		/// currentNode is the panel shown now and lastNode the one before it; only one step of
		/// history is kept.
		/// </summary>
		private GameObject currentNode;
		private GameObject lastNode;
		/// <summary>
		/// Starts as a no-op, so onClosed is never null when OnClose invokes it, even with no
		/// subscribers.
		/// </summary>
		private Action onClosed = () => {
			return;
		};

		public LangToggleSetButton[] langToggleBtns;

		/// <summary>
		/// Each event below forwards add and remove to a private delegate field, which the matching
		/// click handler invokes.
		/// </summary>
		public event Action onClose {
			add {
				onClosed += value;
			}
			remove {
				onClosed -= value;
			}
		}
		private Action onFbLogin;
		public event Action onLoginFacebook {
			add {
				onFbLogin += value;
			}
			remove {
				onFbLogin -= value;
			}
		}
		private Action onSlectHead;
		public event Action onSelectHead {
			add {
				onSlectHead += value;
			}
			remove {
				onSlectHead -= value;
			}
		}
        private Action GPGCLogin;
        public event Action onLoginGPGC {
            add {
                GPGCLogin += value;
            }
            remove {
                GPGCLogin -= value;
            }
        }
        private Action onIllName;
        public event Action onIllegalName
        {
            add
            {
                onIllName += value;
            }
            remove
            {
                onIllName -= value;
            }
        }
		
		private Action onAchTest;
		public event Action onAchivements {
			add {
				onAchTest += value;
			}
			remove {
				onAchTest -= value;
			}
		}
		private Action onLogoutAc;
		public event Action onLogout {
			add {
				onLogoutAc += value;
			}
			remove {
				onLogoutAc -= value;
			}
		}
		private Action<string> onChangeLang;
		public event Action<string> onSetLanguage {
			add {
				onChangeLang += value;
			}
			remove {
				onChangeLang -= value;
			}
		}
		private Action onGMAdd;
		public event Action onGMAddItems {
			add {
				onGMAdd += value;
			}
			remove {
				onGMAdd -= value;
			}
		}
		private Action onGMRemove;
		public event Action onGMRemoveItems {
			add {
				onGMRemove += value;
			}
			remove {
				onGMRemove -= value;
			}
		}

        #region Interface

        public bool isFacebookLogin { get; set; }

		public string facebookID { get; set; }

        public string name { get; set; }

        public string fbName{ get; set; }

		public Sprite profile { get; set; }

		public string invite_code { get; set; }
		public string invite_code_copy { get; set;}

		public int userHead { get; set; }

		public IAudioService audioService { get; set;}

        /// <summary>
        /// Write-only; the same text goes to both gp_login_label and gc_login_label.
        /// </summary>
        public string gpgc_btn_txt
        {
            set
            {
                 gp_login_label.text = value;
                 gc_login_label.text = value;
            }
        }
		void Start() {
			// Positions must be cached before RefreshFacebookInfo runs, since it offsets the
			// buttons from these saved values; offsetting from the live positions would shift them
			// further on every refresh.
			renameBtPos = renameBt.localPosition;
			copyBtPos = copyBt.localPosition;
			// Loads the set that IsIllegalWord reads when OnConfirmRename checks a new name.
			InitBlacklist();
			RefreshInviteCode();
			RefreshFacebookInfo();
			// name, fbName and the other properties read here must already be assigned when Start
			// runs.
			nameInput.value = name;
			nameLabel.text = name;
			fbNameLabel.text = fbName;

			StartCoroutine(DelayShowBaseNode());
			versionLabel.text = "Version " + BuildEnvironmentConfig.current.appVersion + "" + BuildEnvironmentConfig.current.quality;
            GPLoginBtn.gameObject.SetActive(true);
            GCLoginBtn.gameObject.SetActive(false);
		}

		/// <summary>
		/// Waits for three end-of-frame points before showing the base panel and setting up the
		/// navigation fields.
		/// </summary>
		private IEnumerator DelayShowBaseNode() {
			yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();
			ShowBaseNode();
		}

		public void OnClose() {
			// Input stays locked while the hide animation plays; onClosed fires only after
			// ANIMATION_STATE_HIDE_TIME has passed.
			NGUIMask.CurrentInstance.LockUI(1f);
			TriggerAnimation(baseNode, ANIMATION_STATE_TRIGGER_HIDE);
			StartCoroutine(DelayInvoke(() => {
				onClosed();
			}, ANIMATION_STATE_HIDE_TIME));
		}

		public void RefreshFacebookInfo() {
			if (isFacebookLogin) {
                fbInfoNode.SetActive(true);
				renameBt.localPosition = renameBtPos;
				copyBt.localPosition = copyBtPos;
			} else {
                fbInfoNode.SetActive(false);
				// Without a login the info block is hidden, the rename button moves 20 units down
				// and the copy button 10 up from their cached positions; both start from the
				// cached base, so repeated calls give the same layout.
				renameBt.localPosition = renameBtPos + new Vector3(0, -20, 0);
				copyBt.localPosition = copyBtPos + new Vector3(0, 10, 0);
			}
            
			if (profile != null) {
				profile_sprite.gameObject.SetActive(true);
				profile_sprite.sprite2D = profile;
			} else {
				profile_sprite.gameObject.SetActive(false);
			}
			// The local head sprite is named by the head number, e.g. userHead 3 selects sprite
			// "3".
			profile_local.spriteName = userHead + "";
		}

		public void RefreshInviteCode() {
			invite_id_label.text = invite_code;
		}
		
		public void OnLoginFacebook() {
			NGUIMask.CurrentInstance.LockUI(0.8f);
			onFbLogin();
		}

		public void SetCurrency(int currencyFree, int currencyBuy)
		{
			currencyFreeLabel.text = currencyFree.ToString();
			currencyBuyLabel.text = currencyBuy.ToString();
			// The total is the sum of both, e.g. 5 free and 12 bought show 17.
			currencyTotalLabel.text = (currencyFree + currencyBuy).ToString();
			// Also resets the language toggles to the current language.
			RefreshLang(LocalFontContainer.Instance.language);
		}

		public void ShowBaseNode() {
			baseNode.SetActive(true);
			TriggerAnimation(baseNode, ANIMATION_STATE_TRIGGER_SHOW);
			// Showing the base panel resets history so both fields point at it, and GoBack does
			// nothing until another panel is opened.
			currentNode = baseNode;
			lastNode = baseNode;
			RecordNode.SetActive(false);
			RenameNode.SetActive(false);
			langOptionNode.SetActive(false);
		}

		
		public void OnSelectHead() {
			NGUIMask.CurrentInstance.LockUI(0.8f);
			if (onSlectHead != null)
				onSlectHead();
		}
		#region  Swith UI
		/// <summary>
		/// Swaps the current and the previous panel, so calling GoBack twice returns to where it
		/// started; it does nothing when both are the same panel.
		/// </summary>
		public void GoBack() {
			if (lastNode == currentNode) {
				return;
			}

			StartCoroutine(SwitchWindow(currentNode, lastNode));
			GameObject temp = lastNode;
			lastNode = currentNode;
			currentNode = temp;
		}

		public void BackToBase() {
			// Already on base means no transition; otherwise the panel being left becomes
			// lastNode, so GoBack from base returns to it.
			if (currentNode == baseNode) {
				return;
			}
			StartCoroutine(SwitchWindow(currentNode, baseNode));
			lastNode = currentNode;
			currentNode = baseNode;
		}

		public void SwitchToWithAudio(GameObject newNode) {
			audioService.Play(AudioId.NeutralButtonReal, true);
			SwitchTo(newNode);
		}

		/// <summary>
		/// A request for the panel already shown is ignored, so the history is not overwritten with
		/// the current panel.
		/// </summary>
		public void SwitchTo(GameObject newNode) {
			if (currentNode == newNode) {
				return;
			}
			StartCoroutine(SwitchWindow(currentNode, newNode));
			lastNode = currentNode;
			currentNode = newNode;
		}

		/// <summary>
		/// The new panel's Show trigger fires halfway through the old panel's hide time, so the two
		/// animations overlap; the old panel is not deactivated here.
		/// </summary>
		private IEnumerator SwitchWindow(GameObject oldNode, GameObject newNode) {
			NGUIMask.CurrentInstance.LockUI(0.6f);
			TriggerAnimation(oldNode, ANIMATION_STATE_TRIGGER_HIDE);

			yield return new WaitForSeconds(ANIMATION_STATE_HIDE_TIME * 0.5f);
			TriggerAnimation(newNode, ANIMATION_STATE_TRIGGER_SHOW);
		}

		private void ResetState(GameObject obj) {
			obj.transform.localScale = Vector3.one;
			UIWidget widget = obj.GetComponent<UIWidget>();
			if (widget) {
				widget.color = UnityEngine.Color.white;
			}
		}

		/// <summary>
		/// An object without an Animator is left untouched and is not even activated.
		/// </summary>
		private void TriggerAnimation(GameObject obj, string trigger) {
			Animator animator = obj.GetComponent<Animator>();
			if (animator == null) {
				return;
			}
            // Activated first so a panel hidden by SetActive(false) can play its Show animation.
            obj.SetActive(true);

			// Both triggers are cleared before one is set, so a trigger still pending from an
			// earlier call cannot fire after this one.
			animator.ResetTrigger(ANIMATION_STATE_TRIGGER_HIDE);
			animator.ResetTrigger(ANIMATION_STATE_TRIGGER_SHOW);
			animator.SetTrigger(trigger);
		}
		#endregion

		public void HelpShiftFAQ() {
			// The tagged object is looked up at call time; when none is found the call does
			// nothing.
			GameObject helsft = GameObject.FindGameObjectWithTag("Helpshift");
			if (helsft != null) {
				HelpshiftExampleScript hs = helsft.GetComponent<HelpshiftExampleScript>();
				hs.onShowFAQsClick();
			}
		}

		public void HelpShiftFeedback() {
			GameObject helsft = GameObject.FindGameObjectWithTag("Helpshift");
			if (helsft != null) {
				HelpshiftExampleScript hs = helsft.GetComponent<HelpshiftExampleScript>();
				hs.onShowConversationClick();
			}
		}

		public void InitSoundOption(bool isOn, string optionText, string leftText, string rightText,
									Action<bool> handler) {
			soundOption.Init(isOn, optionText, leftText, rightText, handler);
		}

		public void InitMusicOption(bool isOn, string optionText, string leftText, string rightText,
									Action<bool> handler) {
			musicOption.Init(isOn, optionText, leftText, rightText, handler);
		}

		public void SetUserID(String userID) {
			userIDLabel.text = userID;
		}

		public void GMAddItems() {
		}

		public void GMRemoveItems() {
		}

		public void CopyID() {

			// Copies invite_code_copy, not the displayed invite_code, to the clipboard through a
			// native utility call.
			Pitaya.Services.PitayaService._UtilityPlugin_copyClipbord(invite_code_copy);
		}

        public void OnGPGCLogin() {
            NGUIMask.CurrentInstance.LockUI(0.4f);
			GPGCLogin();
		}

        public void OnConfirmRename() {
			NGUIMask.CurrentInstance.LockUI(0.5f);
            // The check trims and lowercases its own copy; on failure the input is restored to the
            // last accepted name, onIllName is raised and the rename panel stays open.
            if (IsIllegalWord(nameInput.value))
            {
                nameInput.value = name;
                onIllName();
                return;
            }
			// Trimmed before storing, so surrounding spaces never reach the saved name.
			name = nameInput.value.Trim();
			nameLabel.text = name;
			// Returns to the panel that was open before the rename panel.
			GoBack();
		}
        /// <summary>
        /// Returns true for empty or whitespace-only input, or when any substring of two or more
        /// characters of the lowercased text is a blacklist key. Longer substrings are tried first,
        /// each length scanned right to left: "abc" checks "abc", then "bc", then "ab".
        /// Single-character entries never match, since the length loop stops at 2.
        /// </summary>
        private bool IsIllegalWord(string str)
        {
            str = str.Trim();
            if (string.IsNullOrEmpty(str))
            {
                return true;
            }
            str = str.ToLower();
            for (int length = str.Length; length > 1; length--)
            {
                for (int index = str.Length - length; index >= 0; index--)
                {
                    string checkStr = str.Substring(index, length);
                    if (checkStr != string.Empty && blacklisstDic.ContainsKey(checkStr))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

		/// <summary>
		/// Keys are lowercased blacklist lines; the bool value is never read, only the presence of
		/// a key matters.
		/// </summary>
		private Dictionary<string,bool> blacklisstDic = new Dictionary<string, bool>();

        private void InitBlacklist()
        {
            TextAsset txt = Resources.Load<TextAsset>("Txt/blacklist");
            string configTxt = txt.text;
            // Turns CRLF and lone CR endings into LF, so the split gives one entry per line
            // without a stray carriage return.
            configTxt = configTxt.Replace("\r\n", "\n");
            configTxt = configTxt.Replace("\r", "\n");
            string[] strArr = configTxt.Split('\n');
            // Cleared so a repeated call rebuilds the set instead of merging into it; blank lines
            // are skipped and duplicate lines collapse into one key.
            blacklisstDic.Clear();
            foreach (string str in strArr)
            {
                if (!string.IsNullOrEmpty(str))
                {
                    blacklisstDic[str.ToLower()] = true;
                }
            }

        }

        public void OnPrivacyPolicy() {
			// Both legal links lock input for one second, then open a fixed web page in the
			// platform browser.
			NGUIMask.CurrentInstance.LockUI(1f);
			Application.OpenURL("https://www.studio.example/policy/policy.html");
		}

		public void OnTermsOfService() {
			NGUIMask.CurrentInstance.LockUI(1f);
			Application.OpenURL("https://www.studio.example/legal/terms-of-service/");
		}

		public void OnAchievments() {
			NGUIMask.CurrentInstance.LockUI(1f);
			onAchTest();
		}

		public void OnLogout() {
			NGUIMask.CurrentInstance.LockUI(0.4f);
			onLogoutAc();
		}

		public void ShowLogout() {
			// TriggerAnimation also reactivates the node that HideLogout deactivated.
			TriggerAnimation(logoutNode, ANIMATION_STATE_TRIGGER_SHOW);
		}

		public void HideLogout() {
			TriggerAnimation(logoutNode, ANIMATION_STATE_TRIGGER_HIDE);
			// The node is deactivated only after the hide animation time, so the animation can be
			// seen first.
			StartCoroutine(DelayInvoke(() => {
				logoutNode.SetActive(false);
			}, ANIMATION_STATE_HIDE_TIME));
		}
		#endregion
		#region  Switch Lang

		/// <summary>
		/// Toggles on each button whose lang equals the given code and toggles off the rest; with
		/// no match all are off.
		/// </summary>
		private void RefreshLang(string seletLang) {
			for (int i = 0; i < langToggleBtns.Length; i++) {
				LangToggleSetButton langbtn = langToggleBtns[i];
				if (seletLang == langbtn.lang) {
					langbtn.isToggle = true;
				} else {
					langbtn.isToggle = false;
				}
			}
		}
		/// <summary>
		/// Only updates the toggle visuals; the choice is not reported until SetLang.
		/// </summary>
		public void ChangeLang(LangToggleSetButton langToggleBtn_)
        {
            string seletLang = langToggleBtn_.lang;
            RefreshLang(seletLang);
        }

		/// <summary>
		/// Reports the first toggled button's language through onChangeLang, falling back to the
		/// current language when none is toggled.
		/// </summary>
		public void SetLang() {
			string selectLang = LocalFontContainer.Instance.language;
			for (int i = 0; i < langToggleBtns.Length; i++) {
				LangToggleSetButton langbtn = langToggleBtns[i];
				if (langbtn.isToggle) {
					selectLang = langbtn.lang;
					break;
				}
			}
			onChangeLang(selectLang);
		}

		public void ConfirmChangeLang() {
			GoBack();
		}

		/// <summary>
		/// Toggles are synced to the current language before the panel opens, so a choice that was
		/// never confirmed is not shown again.
		/// </summary>
		public void SwitchToLang() {
			RefreshLang(LocalFontContainer.Instance.language);
			SwitchTo(langOptionNode);
		}

		#endregion
	}
}
