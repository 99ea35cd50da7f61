using System;
using System.Collections;
using UnityEngine;

namespace Alsanor.Hex4
{
	/// <summary>
	/// The level's tutorial overlay (Prefabs/UI/NGUI/TutorialUIScreen): the step's text beside the
	/// teacher at the step's position, over a dark mask unless the step is transparent. Each step
	/// waits its delay before it shows; a touch-to-continue step is moved on by the board's tap.
	/// </summary>
	public class TutorialUIView : WireableView, ITutorialUIView
	{
		public GameObject panel;
		public GameObject mask;
		public GameObject teacher;
		public UILabel textLabel;
		/// <summary>
		/// Where the teacher stands, by CharacterPosition (off, bottom, middle, top).
		/// </summary>
		public Transform[] teacherPositions;

		private IEnumerator _showing;

		public TutorialViewData currentViewData { get; set; }
		public Action refreshLastStep { get; set; }
		public float delay { get; set; }

		public void Show(string text, CharacterPosition position)
		{
			NGUITools.SetActive(panel, true);
			textLabel.text = text;
			ShowTeacherAtPosition(position, null);
		}

		public void Hide()
		{
			StopShowing();
			NGUITools.SetActive(panel, false);
		}

		/// <summary>
		/// Lays the step out after its delay: the mask unless the step is transparent.
		/// </summary>
		public void RefreshTutorial(TutorialViewData data)
		{
			StopShowing();
			if (data.delay > 0f && gameObject.activeInHierarchy)
			{
				NGUITools.SetActive(panel, false);
				_showing = ShowAfterDelay(data);
				StartCoroutine(_showing);
			}
			else
			{
				NGUITools.SetActive(mask, !data.transparent);
			}
		}

		public void ShowTeacherAtPosition(CharacterPosition position, Action callback)
		{
			bool visible = position != CharacterPosition.off;
			teacher.SetActive(visible);
			if (visible)
			{
				teacher.transform.position = teacherPositions[(int)position].position;
			}
			if (callback != null)
			{
				callback();
			}
		}

		private IEnumerator ShowAfterDelay(TutorialViewData data)
		{
			yield return new WaitForSeconds(data.delay);
			_showing = null;
			NGUITools.SetActive(panel, true);
			NGUITools.SetActive(mask, !data.transparent);
		}

		private void StopShowing()
		{
			if (_showing != null)
			{
				StopCoroutine(_showing);
				_showing = null;
			}
		}
	}
}
