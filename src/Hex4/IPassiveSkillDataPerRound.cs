/*
 * Holds the passive skill state for one round: a bonus item, two flags and a list of passive skill
 * ids. It also keeps settable references to the board, round, companion, objectives, boss and two
 * signals. InitRound, InitBaord and InitCharge receive the round, board and companion. Later calls
 * pass in score, charge, boost and boss data, and Clear is there for reset.
 */
using System.Collections.Generic;

namespace Alsanor.Hex4
{
	public interface IPassiveSkillDataPerRound
	{
		Custem_Level_Item bonusItem { get; set; }
		bool isGoldBonus { get; set; }
		bool firstLuckyBonus { get; set; }

		List<int> passiveSkillID { get; }

		/// <summary>
		/// These underscore-prefixed references are public and settable, so both the Init calls and
		/// any outside caller can assign them.
		/// </summary>
		IBoard _board { get; set; }
		InitItemSignal _initItemSignal { get; set; }
		UpdateGameUISignal _updateGameUi { get; set; }
		IRound _round { get; set; }
		ICompanion _companion { get; set; }
		IObjectives _objective { get; set; }
		IBoss _boss { get; set; }

		void InitRound (IRound round);

		void InitBaord (IBoard board, InitItemSignal initItem);

		void AddScore (IScore hurt);

		int GetRTScore (int oldValue);

		void InitCharge (ICompanion companion);

		void AddCharge (ICompanion companion, float chargeNum);

		void UpdateBoost ();

		/// <summary>
		/// UpdateBoss takes objectives and a damage amount, while UpdateBossAtStart takes the
		/// board, boss and objectives but no damage.
		/// </summary>
		void UpdateBoss (IObjectives objectives, int damage);

		void UpdateBossAtStart (IBoard board, IBoss boss, IObjectives objectives);

		void Clear ();
	}
}
