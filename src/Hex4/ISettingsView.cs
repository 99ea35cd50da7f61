/*
 * Declares a settings view. It raises close, Facebook and gpgc login, head select, achievements,
 * logout, illegal name and language events, and holds Facebook state, names, a profile sprite and
 * invite codes. It offers a currency display, sound and music option setup, a user id display,
 * logout visibility and a confirm for language changes.
 */
using System;
using UnityEngine;
using Alsanor.Strange.Mediators;

namespace Alsanor.Hex4
{
	public interface ISettingsView : IWireableView, IMediatableView
	{
		event Action onClose;
		event Action onLoginFacebook;
		event Action onSelectHead;
		event Action onAchivements;
		event Action onLoginGPGC;
		event Action onLogout;
		event Action onIllegalName;
		/// <summary>
		/// onSetLanguage carries a string, and it is the only event here with an argument.
		/// </summary>
		event Action<string> onSetLanguage;

		void RefreshFacebookInfo();
		void RefreshInviteCode();

		IAudioService audioService { get; set; }
		bool isFacebookLogin { get;	set; }
		int userHead { get; set; }
		String facebookID { get; set; }
		String name { get; set; }
		String fbName { get; set; }
		Sprite profile { get; set; }
		String invite_code { get; set; }
		String invite_code_copy { get; set; }
		String gpgc_btn_txt { set; }

		/// <summary>
		/// SetCurrency takes free and bought currency as two separate ints.
		/// </summary>
		void SetCurrency (int currencyFree, int currencyBuy);

		void InitSoundOption (bool hasSound, string soundOption, string leftOption, string rightOption, Action<bool> handler);
		void InitMusicOption (bool isOn, string optionText, string leftText, string rightText, Action<bool> handler);

		void SetUserID (string userID);

		void ShowLogout ();
		void HideLogout();

		void ConfirmChangeLang ();
	}
}
