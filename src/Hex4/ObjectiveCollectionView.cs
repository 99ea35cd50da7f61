using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Row of objective icons (pre-start, banner, continue offers): one slot per objective, with
	/// the objective's first sprite id (ObjectiveProgress.objectives) and its display text. Slots
	/// beyond the objectives are hidden; a reached objective shows its done mark.
	/// </summary>
	public class ObjectiveCollectionView : MonoBehaviour
	{
		protected const string BUMP_ANIMATION = "ObjectiveBump";

		/// <summary>
		/// slots[i] holds icons[i], labels[i] and doneMarks[i] (either may be missing).
		/// </summary>
		public GameObject[] slots;
		public UISprite[] icons;
		public UILabel[] labels;
		public GameObject[] doneMarks;
		public UIGrid grid;

		/// <summary>
		/// Collected counts shown last, so an animated refresh bumps only the slots that changed.
		/// </summary>
		private readonly List<int> _shownCollected = new List<int>();

		public void InitIcons(IList<ObjectiveProgress> progress, bool animated)
		{
			int count = progress != null ? progress.Count : 0;
			int slotCount = slots != null ? slots.Length : 0;
			for (int i = 0; i < slotCount; i++)
			{
				if (i >= count)
				{
					NGUITools.SetActive(slots[i], false);
					continue;
				}
				ObjectiveProgress objective = progress[i];
				NGUITools.SetActive(slots[i], true);
				bool changed = i >= _shownCollected.Count || _shownCollected[i] != objective.collected;
				ShowSlot(i, objective);
				if (animated && changed)
				{
					Bump(i);
				}
			}

			_shownCollected.Clear();
			for (int i = 0; i < count; i++)
			{
				_shownCollected.Add(progress[i].collected);
			}
			if (grid != null)
			{
				grid.Reposition();
			}
		}

		protected virtual void ShowSlot(int index, ObjectiveProgress objective)
		{
			UISprite icon = Get(icons, index);
			if (icon != null)
			{
				icon.spriteName = objective.objectives.Count > 0 ? objective.objectives[0] : string.Empty;
			}
			UILabel label = Get(labels, index);
			if (label != null)
			{
				label.text = objective.displayText;
			}
			NGUITools.SetActive(Get(doneMarks, index), objective.collected >= objective.target);
		}

		protected void Bump(int index)
		{
			Animation animation = slots[index] != null ? slots[index].GetComponent<Animation>() : null;
			if (animation != null)
			{
				animation.Play(BUMP_ANIMATION);
			}
		}

		protected static T Get<T>(T[] items, int index) where T : class
		{
			return items != null && index < items.Length ? items[index] : null;
		}
	}
}
