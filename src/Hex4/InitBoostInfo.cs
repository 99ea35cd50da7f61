using System.Collections.Generic;
using strange.extensions.command.impl;
using strange.extensions.signal.impl;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Tells the boost model how each boost runs (BoostInfo): the signal that starts it, the one
	/// that takes a tapped cell, the one that carries it out, and how many cells the player picks
	/// first (with none, the bubble's accept button carries it out). Tile clear takes one cell,
	/// item swap two, the hailstorm none; the boosts that use a companion skill run through the
	/// companion-type signals (one cell, none for the whole-board colour change).
	/// </summary>
	public class InitBoostInfo : Command
	{
		[Inject]
		public IBoost boost { get; set; }

		public override void Execute()
		{
			var info = new Dictionary<BoostType, BoostInfo>();

			info[BoostType.TileClear] = Info(1,
				Get<ActivateTileClearBoostSignal>(), Get<HandleTileClearBoostSignal>(), Get<AcceptTileClearBoostSignal>());
			info[BoostType.Hailstorm] = Info(0,
				Get<ActivateBoostWithoutInputSignal>(), Get<HandleHailstormBoostSignal>(), Get<AcceptHailstormBoostSignal>());
			info[BoostType.ItemSwap] = Info(2,
				Get<ActivateItemSwapBoostSignal>(), Get<HandleItemSwapBoostSignal>(), Get<AcceptItemSwapBoostSignal>());

			Signal activateCompanionType = Get<ActivateBoostCompanionTypeSignal>();
			Signal<int> handleCompanionType = Get<HandleCompanionTypeBoostSignal>();
			Signal acceptCompanionType = Get<AcceptCompanionTypeBoostSignal>();
			info[BoostType.ChangeAllColor] = Info(0, activateCompanionType, handleCompanionType, acceptCompanionType);
			info[BoostType.ColorChanger] = Info(1, activateCompanionType, handleCompanionType, acceptCompanionType);
			info[BoostType.ColorCollect] = Info(1, activateCompanionType, handleCompanionType, acceptCompanionType);
			info[BoostType.ColorLimiter] = Info(1, activateCompanionType, handleCompanionType, acceptCompanionType);
			info[BoostType.InstaBomb] = Info(1, activateCompanionType, handleCompanionType, acceptCompanionType);
			info[BoostType.S_ActivateForceBomb] = Info(1, activateCompanionType, handleCompanionType, acceptCompanionType);
			info[BoostType.S_ActivateForceRowBullet] = Info(1, activateCompanionType, handleCompanionType, acceptCompanionType);

			boost.info = info;
		}

		private static BoostInfo Info(int requiredSelections, Signal handleActivation, Signal<int> handleInput, Signal acceptAction)
		{
			return new BoostInfo
			{
				requiredSelections = requiredSelections,
				handleActivation = handleActivation,
				handleInput = handleInput,
				acceptAction = acceptAction
			};
		}

		private T Get<T>()
		{
			return injectionBinder.GetInstance<T>();
		}
	}
}
