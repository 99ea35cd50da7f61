/*
 * Declares the shared tutorial overlay view. It shows text at a CharacterPosition, hides,
 * refreshes from TutorialViewData, places the teacher with a callback, and finds transforms by
 * path. Callers set the step callbacks, the delay and the current view data.
 */
using System;
using UnityEngine;
using Alsanor.Strange.Mediators;
using Object = UnityEngine.Object;

namespace Alsanor.Hex4
{
	public interface ICommonTutorialUIView : IMediatableView
	{
		TutorialViewData currentViewData { get; set;}

		void Show(string text, CharacterPosition position);
		
		void Hide();
		
		Action refreshLastStep { get; set;}
		Action toNextStep { get; set;}
		
		float delay { get; set;}
		
		void RefreshTutorial(TutorialViewData data);
		
		void ShowTeacherAtPosition(CharacterPosition position, Action callback);
		
		Transform FindTransform(string path);
	}
}
