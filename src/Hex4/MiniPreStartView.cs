using System;
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Hex4
{
	/// <summary>
	/// The screen before a run of a mini level: the run's title and goals, the mini's three runs
	/// (done, next, still to come), the energy the start costs, the stars reached and the next
	/// target, the boosters to take along and the fighting character with its talk. A booster in
	/// stock is taken for free; one bought is paid from coins, or currency for costtype 1, and
	/// the spend stays in castCoin and castCurrency until the level starts. Start, cancel, the
	/// avatar and switch buttons are raised for the mediator.
	/// </summary>
	public class MiniPreStartView : WireableView, IObjectivesView, IMiniPreStartView
	{
		private const string AVATAR_PREFAB_PATH = "Prefabs/Avatar/";

		public event Action onStart;
		public event Action onCancel;
		public event Action onAvatar;
		public event Action<int> onDice;
		public event Action onBuyCurrency;
		public event Action onBuyCoin;
		public event Action onUpdateUI;
		public event Action onSwitchAvatar;

		public UILabel titleLabel;
		public UILabel energyAmountLabel;
		public UILabel objectivesDescriptionLabel;
		public ObjectiveCollectionView objectiveIconsRoot;
		public UIButton startButton;
		public UIButton closeButton;
		public UIButton energyStartButton;

		public GameObject[] reachedStars;
		public GameObject targetStarsGroup;
		public GameObject[] targetStars;
		public GameObject targetFriendScoreGroup;
		public UI2DSprite targetFriendImage;
		public Sprite defaultImage;
		public UILabel targetText;

		public BuffItemStateController[] buffItemController;
		public UILabel buffDesc;

		public UILabel recommendTalk;
		public UISprite recommendAvatar;
		public UILabel switchBtLabel;
		public GameObject switchAvatar;
		public GameObject avatarButton;
		public GameObject avatarShowContainer;
		public Vector3 avatarScale = new Vector3(0.7f, 0.7f, 1);

		/// <summary>
		/// One per run: runDone[i] while run i is done, runNext[i] while it is the next one.
		/// </summary>
		public GameObject[] runDone;
		public GameObject[] runNext;

		public FacebookContainerView facebookContainerUnity;

		public string titleText { private get; set; }
		public string buttonText { private get; set; }
		public string energyButtonText { private get; set; }
		public string energyAmountText { private get; set; }
		public string objectivesDescriptionText { private get; set; }
		public int energyAmount { private get; set; }
		public int avatarID { private get; set; }
		public string talkText { private get; set; }
		public string avatarSprite { private get; set; }
		public string switchBtText { private get; set; }
		public string itemdesc { get; set; }
		public IList<ObjectiveProgress> progress { private get; set; }

		public int currency { get; set; }
		public int castCurrency { get; set; }
		public int coin { get; set; }
		public int castCoin { get; set; }

		private string _defaultItemDesc;
		private readonly List<int> _selectedBuff = new List<int>();

		public List<int> selectedBuff
		{
			get { return _selectedBuff; }
		}

		public FacebookContainerView facebookContainer
		{
			get { return facebookContainerUnity; }
		}

		public override void Refresh()
		{
			UnlockUI();
			EnableButtons(true);
			titleLabel.text = titleText;
			energyAmountLabel.text = energyAmountText;
			objectivesDescriptionLabel.text = objectivesDescriptionText;
			if (energyAmount < 1)
			{
				SetUseEnergy(false);
			}
			objectiveIconsRoot.InitIcons(progress, false);
			recommendTalk.text = talkText;
			recommendAvatar.spriteName = avatarSprite;
			switchBtLabel.text = switchBtText;
		}

		public void OnStart()
		{
			// A second tap while the level starts is dropped.
			if (!LockUI(4.5f))
			{
				return;
			}
			EnableButtons(false);
			onUpdateUI();
			StartCoroutine(DelayInvoke(onStart, 0));
		}

		public void OnCancel()
		{
			if (!LockUI(0.4f))
			{
				return;
			}
			// Nothing bought on this screen is paid.
			castCurrency = 0;
			castCoin = 0;
			onUpdateUI();
			EnableButtons(false);
			StartCoroutine(DelayInvoke(onCancel, 0));
		}

		public void OnAvatar()
		{
			if (onAvatar != null && LockUI(0.4f))
			{
				StartCoroutine(DelayInvoke(onAvatar, 0));
			}
		}

		public void OnSwitcAvatar()
		{
			if (onSwitchAvatar != null && LockUI(1.0f))
			{
				onSwitchAvatar();
			}
		}

		private void EnableButtons(bool enabled)
		{
			startButton.isEnabled = enabled;
			closeButton.isEnabled = enabled;
			energyStartButton.isEnabled = enabled;
		}

		public void SetStars(int stars)
		{
			for (int i = 0; i < reachedStars.Length; i++)
			{
				NGUITools.SetActive(reachedStars[i], stars >= i + 1);
			}
		}

		public void SetFriendTargetScore(Sprite sprite, string text)
		{
			NGUITools.SetActive(targetStarsGroup, false);
			NGUITools.SetActive(targetFriendScoreGroup, true);
			targetText.text = text;
			targetFriendImage.sprite2D = sprite != null ? sprite : defaultImage;
		}

		/// <summary>
		/// Only the star of the next target shows: with one star reached, targetStars[1].
		/// </summary>
		public void SetStarTarget(int currentStars, string text)
		{
			NGUITools.SetActive(targetStarsGroup, true);
			NGUITools.SetActive(targetFriendScoreGroup, false);
			targetText.text = text;
			for (int i = 0; i < targetStars.Length; i++)
			{
				NGUITools.SetActive(targetStars[i], currentStars == i);
			}
		}

		public void SetNoTarget()
		{
			NGUITools.SetActive(targetStarsGroup, false);
			NGUITools.SetActive(targetFriendScoreGroup, false);
			targetText.text = string.Empty;
		}

		public void SetUseEnergy(bool useEnergy)
		{
			NGUITools.SetActive(startButton.gameObject, !useEnergy);
			NGUITools.SetActive(energyStartButton.gameObject, useEnergy);
		}

		/// <summary>
		/// Fills the booster slots in order and empties the rest; nothing is selected, and the
		/// current itemdesc is shown while nothing is.
		/// </summary>
		public void SetSkillItem(List<Custem_Level_Item> skillItems)
		{
			_selectedBuff.Clear();
			_defaultItemDesc = itemdesc;
			buffDesc.text = itemdesc;
			for (int i = 0; i < buffItemController.Length; i++)
			{
				BuffItemStateController buffItem = buffItemController[i];
				buffItem.SetBGState(BuffItemStateController.BuffItemBGState.UnSelect);
				buffItem.SetBuffInfo(skillItems != null && i < skillItems.Count ? skillItems[i] : null);
				buffItem.SetBuffToggle(BuffItemStateController.BuffToggleState.UnToggle);
			}
		}

		/// <summary>
		/// The dice's bonus goes into the fourth slot and is taken along.
		/// </summary>
		public void SetBuffItem(Custem_Level_Item itemData)
		{
			BuffItemStateController buffItem = buffItemController[3];
			buffItem.SetBuffInfo(itemData);
			if (!buffItem.isSelected)
			{
				ClickBuffItem(buffItem);
			}
		}

		public void OnClickBuffItem(GameObject obj)
		{
			if (LockUI(0.2f))
			{
				ClickBuffItem(obj.GetComponent<BuffItemStateController>());
			}
		}

		/// <summary>
		/// Takes the booster along or puts it back. One not in stock is bought only while the
		/// player has the coins or currency, else the shop is asked for; putting it back refunds
		/// the spend.
		/// </summary>
		private void ClickBuffItem(BuffItemStateController buffItem)
		{
			Custem_Level_Item item = buffItem.itemData;
			if (item != null)
			{
				bool paidInCurrency = item.costtype == 1;
				if (!buffItem.isSelected && item.num <= 0 && item.item_cost > (paidInCurrency ? currency : coin))
				{
					if (paidInCurrency)
					{
						onBuyCurrency();
					}
					else
					{
						onBuyCoin();
					}
				}
				else
				{
					buffItem.SetBuffToggle();
					bool selected = buffItem.isSelected;
					if (item.num > 0)
					{
						buffItem.num_label.text = (selected ? item.num - 1 : item.num).ToString();
					}
					else if (paidInCurrency)
					{
						castCurrency += selected ? -item.item_cost : item.item_cost;
					}
					else
					{
						castCoin += selected ? -item.item_cost : item.item_cost;
					}
					_selectedBuff.Remove(item.item_id);
					if (selected)
					{
						_selectedBuff.Add(item.item_id);
					}
					buffDesc.text = selected ? item.item_desc : _defaultItemDesc;
				}
			}
			onUpdateUI();
		}

		public List<int> getSelectedBuff()
		{
			List<int> ids = new List<int>();
			foreach (BuffItemStateController buffItem in buffItemController)
			{
				if (buffItem.isSelected)
				{
					ids.Add(buffItem.itemData.item_id);
				}
			}
			return ids;
		}

		/// <summary>
		/// The character's frame avatar (Resources/Prefabs/Avatar/&lt;id&gt;) in the animation's
		/// layers, a character without a prefab showing nothing; the switch button shows while the
		/// character is not of the recommended kind.
		/// </summary>
		public void RefreshShowAvatar(ICharacterInfo avatar, List<IAvatarItem> items, int miniID, IAvatarAnimation animation)
		{
			NGUITools.DestroyChildren(avatarShowContainer.transform);
			recommendTalk.text = talkText;
			NGUITools.SetActive(switchAvatar, avatarID > 0
				&& avatar.id / CharacterConstants.CHARACTER_NUM_LIMIT != avatarID / CharacterConstants.CHARACTER_NUM_LIMIT);
			GameObject prefab = Resources.Load(AVATAR_PREFAB_PATH + avatar.id) as GameObject;
			if (prefab == null)
			{
				return;
			}
			GameObject go = NGUITools.AddChild(avatarShowContainer, prefab);
			go.name = avatar.id.ToString();
			go.transform.localScale = avatarScale;
			List<int> itemIds = new List<int>();
			foreach (IAvatarItem item in items)
			{
				itemIds.Add(item.id);
			}
			go.GetComponent<FrameAnimation>().SetAnimationLayer(animation.GetFrameAnimation(itemIds, miniID), 70, true);
		}

		public void SetMiniLevelsProgress(List<int> states)
		{
			for (int i = 0; i < runDone.Length; i++)
			{
				int state = i < states.Count ? states[i] : -1;
				NGUITools.SetActive(runDone[i], state == 1);
				NGUITools.SetActive(runNext[i], state == 0);
			}
		}

		public void SetAvatatBtn(bool visible)
		{
			NGUITools.SetActive(avatarButton, visible);
		}
	}
}
