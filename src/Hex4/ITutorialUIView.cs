/*
 * Tutorial overlay: Show places text at a character position, RefreshTutorial takes view data, and
 * ShowTeacherAtPosition takes a callback.
 */
using System;

using Alsanor.Strange.Mediators;

namespace Alsanor.Hex4
{
	public interface ITutorialUIView : IWireableView
	{
		TutorialViewData currentViewData { get; set; }
		void Show(string text, CharacterPosition position);
		void Hide();
		/// <summary>
		/// refreshLastStep and delay are read-write, so a caller can swap the callback or timing at
		/// any point.
		/// </summary>
		Action refreshLastStep { get; set; }
		float delay { get; set; }
		void RefreshTutorial(TutorialViewData data);
		void ShowTeacherAtPosition(CharacterPosition position, Action callback);
	}
}
