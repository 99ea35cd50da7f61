using UnityEngine;

namespace Alsanor.Hex4
{
	/// <summary>
	/// One tab of the avatar screen's tab bar; its GameObject is named after the character type it
	/// stands for. A tab is open or locked, may be selected, and carries the recommended, new and
	/// active marks.
	/// </summary>
	public class AvatarTab : MonoBehaviour
	{
		public enum TabType
		{
			openTab,
			lockedTab
		}

		public UILabel nameLabel;
		public GameObject openNode;
		public GameObject lockedNode;
		public GameObject selectedNode;
		public GameObject recommendMark;
		public GameObject newMark;
		public GameObject activeMark;

		private bool _selected;

		/// <summary>
		/// A TabType as int; tabs start locked.
		/// </summary>
		public int currentState { get; private set; } = (int)TabType.lockedTab;

		public bool selected
		{
			get { return _selected; }
			set
			{
				_selected = value;
				NGUITools.SetActive(selectedNode, value);
			}
		}

		public void SetTabState(int state)
		{
			currentState = state;
			NGUITools.SetActive(openNode, state == (int)TabType.openTab);
			NGUITools.SetActive(lockedNode, state == (int)TabType.lockedTab);
		}

		public void Set(string avatarName)
		{
			if (nameLabel != null)
			{
				nameLabel.text = avatarName;
			}
		}

		public void SetRecommondState(bool visible)
		{
			NGUITools.SetActive(recommendMark, visible);
		}

		public void SetNewState(bool visible)
		{
			NGUITools.SetActive(newMark, visible);
		}

		public void SetActiveState(bool visible)
		{
			NGUITools.SetActive(activeMark, visible);
		}
	}
}
