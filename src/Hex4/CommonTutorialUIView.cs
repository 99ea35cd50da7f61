using System;
using System.Collections;
using UnityEngine;
using Alsanor.Strange.Mediators;

namespace Alsanor.Hex4
{
	/// <summary>
	/// The app's tutorial overlay (map, pre-start, gacha tutorials): a dark mask, the teacher
	/// character at the step's position with the step's text, and for a step that names a
	/// button a frame over that button. The named button then moves the tutorial on when it is
	/// tapped (a CommonTutorialHelper is put on it); a step without one moves on with a tap on the
	/// mask. Each step waits its delay before it shows.
	/// </summary>
	public class CommonTutorialUIView : MediatableView, ICommonTutorialUIView
	{
		public GameObject panel;
		public GameObject mask;
		public GameObject teacher;
		public UILabel textLabel;
		/// <summary>
		/// Where the teacher stands, by CharacterPosition (off, bottom, middle, top).
		/// </summary>
		public Transform[] teacherPositions;
		public GameObject highlightFrame;

		private IEnumerator _showing;
		private GameObject _highlighted;

		public TutorialViewData currentViewData { get; set; }
		public Action refreshLastStep { get; set; }
		public Action toNextStep { get; set; }
		public float delay { get; set; }

		public void Show(string text, CharacterPosition position)
		{
			NGUITools.SetActive(panel, true);
			if (textLabel != null)
			{
				textLabel.text = text ?? string.Empty;
			}
			ShowTeacherAtPosition(position, null);
		}

		public void Hide()
		{
			StopShowing();
			ClearHighlight();
			NGUITools.SetActive(panel, false);
		}

		/// <summary>
		/// Lays the step out after its delay: mask (unless transparent) and the highlighted button.
		/// </summary>
		public void RefreshTutorial(TutorialViewData data)
		{
			StopShowing();
			ClearHighlight();
			if (data == null)
			{
				return;
			}
			if (data.delay > 0f && gameObject.activeInHierarchy)
			{
				NGUITools.SetActive(panel, false);
				_showing = ShowAfterDelay(data);
				StartCoroutine(_showing);
			}
			else
			{
				Layout(data);
			}
		}

		public void ShowTeacherAtPosition(CharacterPosition position, Action callback)
		{
			if (teacher != null)
			{
				int index = (int)position;
				bool visible = position != CharacterPosition.off;
				teacher.SetActive(visible);
				if (visible && teacherPositions != null && index < teacherPositions.Length && teacherPositions[index] != null)
				{
					teacher.transform.position = teacherPositions[index].position;
				}
			}
			if (callback != null)
			{
				callback();
			}
		}

		/// <summary>
		/// A path of object names from a UI root ("UI Root/Camera/WorldMap/Button"); the root's own
		/// name may be left out. Null when nothing is there.
		/// </summary>
		public Transform FindTransform(string path)
		{
			if (string.IsNullOrEmpty(path))
			{
				return null;
			}
			foreach (IUIRootView root in ViewUtilitites.GetUIRootViews())
			{
				Component component = root as Component;
				if (component == null)
				{
					continue;
				}
				Transform rootTransform = component.transform;
				string prefix = rootTransform.name + "/";
				Transform found = path.StartsWith(prefix) ? rootTransform.FindChild(path.Substring(prefix.Length)) : rootTransform.FindChild(path);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}

		/// <summary>
		/// A tap on the mask moves on, unless the step waits for its highlighted button.
		/// </summary>
		public void OnClickMask()
		{
			if (_highlighted == null && toNextStep != null)
			{
				toNextStep();
			}
		}

		private IEnumerator ShowAfterDelay(TutorialViewData data)
		{
			yield return new WaitForSeconds(data.delay);
			_showing = null;
			NGUITools.SetActive(panel, true);
			Layout(data);
		}

		private void Layout(TutorialViewData data)
		{
			NGUITools.SetActive(mask, !data.transparent);
			Transform target = FindTransform(data.highlightButton);
			if (target == null)
			{
				NGUITools.SetActive(highlightFrame, false);
				return;
			}
			_highlighted = target.gameObject;
			CommonTutorialHelper helper = _highlighted.GetComponent<CommonTutorialHelper>() ?? _highlighted.AddComponent<CommonTutorialHelper>();
			helper.toNextStep = OnHighlightedClicked;
			if (highlightFrame != null)
			{
				highlightFrame.SetActive(true);
				highlightFrame.transform.position = target.position;
			}
		}

		/// <summary>
		/// The helper removes itself after the tap.
		/// </summary>
		private void OnHighlightedClicked()
		{
			_highlighted = null;
			NGUITools.SetActive(highlightFrame, false);
			if (toNextStep != null)
			{
				toNextStep();
			}
		}

		private void ClearHighlight()
		{
			if (_highlighted != null)
			{
				CommonTutorialHelper helper = _highlighted.GetComponent<CommonTutorialHelper>();
				if (helper != null)
				{
					Destroy(helper);
				}
				_highlighted = null;
			}
			NGUITools.SetActive(highlightFrame, false);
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
