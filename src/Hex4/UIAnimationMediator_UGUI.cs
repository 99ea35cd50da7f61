using System.Collections.Generic;
using Entitas;
using Alsanor.Strange.Mediators;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Mediates the uGUI layer that flies the round's buff items onto the board at the start of a
	/// level. When the round's buffs are known (InitBoardFlyItemsSignal, from the NGUI animation
	/// layer) the layer gets their ids and icons and the round's board. When an item lands on its
	/// target the buff takes effect there: a mini bomb turns the item it landed on into the buff's
	/// item type, and a stun stuns the boss. The plain start bombs (INIT_BOMB) are placed by the
	/// game itself when it starts, so their flight only shows them.
	/// </summary>
	public class UIAnimationMediator_UGUI : Mediator<IUIAnimation_UGUI>
	{
		[Inject]
		public InitBoardFlyItemsSignal initBoardFlyItems { get; set; }

		[Inject]
		public IPassiveSkillDataPerRound passiveSkillData { get; set; }

		[Inject]
		public IBuffDic buffDic { get; set; }

		public override void OnRegister()
		{
			base.OnRegister();
			view.onInitItem += OnInitItem;
			initBoardFlyItems.AddListener(OnInitBoardFlyItems);
		}

		public override void OnRemove()
		{
			view.onInitItem -= OnInitItem;
			initBoardFlyItems.RemoveListener(OnInitBoardFlyItems);
			base.OnRemove();
		}

		/// <summary>
		/// Without a board (no game running yet) nothing flies.
		/// </summary>
		private void OnInitBoardFlyItems(List<int> buffIDs, List<string> icons)
		{
			if (passiveSkillData._board == null || buffIDs == null || buffIDs.Count == 0)
			{
				return;
			}
			view.InitItems(buffIDs, icons, buffDic, passiveSkillData._board);
		}

		private void OnInitItem(Entity target, int buffID)
		{
			IBuff buff = buffDic.getBuffById(buffID);
			if (buff == null || target == null)
			{
				return;
			}
			switch ((BuffTypeID)buff.buff_type)
			{
				case BuffTypeID.MINI_INIT_BOMB:
					if (passiveSkillData._initItemSignal != null && !string.IsNullOrEmpty(buff.param_3))
					{
						int index = target.GetComponent<BoardPosition>(CId.BoardPosition).index;
						passiveSkillData._initItemSignal.Dispatch(target, buff.param_3, index, new InitItemOptionsVO { initFromLevelData = true });
					}
					break;
				case BuffTypeID.BOSS_STUNNED_AT_START:
					if (passiveSkillData._boss != null && passiveSkillData._boss.currentBoss != null)
					{
						passiveSkillData._boss.isStunned = true;
					}
					break;
			}
		}
	}
}
