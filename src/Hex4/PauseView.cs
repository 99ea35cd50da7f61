/*
 * Raises the pause screen's resume, quit and replay events and passes sound and music toggle setup
 * to two OptionButtonView fields. The localized text properties can be set but not read from
 * outside.
 */
using System;
using UnityEngine.UI;

namespace Alsanor.Hex4
{
	public class PauseView : WireableView, IPauseView
	{
		#region Events
		public event Action onResume;
		public event Action onQuit;
		public event Action onReplay;
		#endregion
		public OptionButtonView soundOption;
		public OptionButtonView musicOption;

		/// <summary>
		/// Set by the first accepted button press so that all three buttons ignore later presses;
		/// only Start clears it.
		/// </summary>
		private bool _inTransition;
		
		public string pausedTitleText{ private get; set;}
		public string buttonQuitText{ private get; set;}
		public string buttonResumeText{ private get; set;}
		public string buttonReplayText{ private get; set;}

		void Start()
		{
			_inTransition = false;
		}

		#region ControllerCallbacks
		/// <summary>
		/// Each of the three buttons checks _inTransition before LockUI(0.4f), so once a press is
		/// accepted later presses return without touching the lock. The event is then raised from a
		/// coroutine through DelayInvoke.
		/// </summary>
		public void OnResume()
		{
			if(!_inTransition)
			{
				if (!LockUI(0.4f)) {
					return;
				}
				_inTransition = true;
				StartCoroutine (DelayInvoke (onResume, 0f));
			}
		}
		
		public void OnQuit()
		{
			if(!_inTransition)
			{
				if (!LockUI(0.4f)) {
					return;
				}
				_inTransition = true;
				StartCoroutine (DelayInvoke (onQuit, 0f));
			}
		}
		
		public void OnReplay()
		{
			if(!_inTransition)
			{
				if (!LockUI(0.4f)) {
					return;
				}
				_inTransition = true;
				StartCoroutine (DelayInvoke (onReplay, 0f));
			}
		}
		#endregion
		
		public void InitSoundOption(bool isOn, string optionText, string leftText, string rightText, Action<bool> handler)
		{
			soundOption.Init(isOn, optionText, leftText, rightText, handler);
		}
		
		public void InitMusicOption(bool isOn, string optionText, string leftText, string rightText, Action<bool> handler)
		{
			musicOption.Init(isOn, optionText, leftText, rightText, handler);
		}
	}
}
