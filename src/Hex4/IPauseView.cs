/*
 * Declares a pause view with resume, quit and replay events, four write-only label texts, and
 * sound and music option setup.
 */
using System;
using Alsanor.Strange.Mediators;

namespace Alsanor.Hex4
{
	public interface IPauseView : IWireableView, IMediatableView
	{
		event Action onResume;
		event Action onQuit;
		event Action onReplay;

		string pausedTitleText { set; }
		string buttonQuitText { set; }
		string buttonResumeText { set; }
		string buttonReplayText { set; }

		/// <summary>
		/// Each option setup takes the current on state, three label strings and an
		/// Action&lt;bool&gt; handler.
		/// </summary>
		void InitSoundOption (bool hasSound, string soundOption, string leftOption, string rightOption, Action<bool> handler);
		void InitMusicOption (bool isOn, string optionText, string leftText, string rightText, Action<bool> handler);
	}
}
