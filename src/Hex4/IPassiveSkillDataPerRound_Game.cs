/*
 * Declares in-game passive skill hooks over Entitas entities, combos, the round and the boss. They
 * freeze moves, reset at a combo, update normal and layer scores and item components per entity,
 * and set bomb and companion flags. InitGame and InitPassiveSkills are the setup calls.
 */
using Entitas;
using System.Collections.Generic;

namespace Alsanor.Hex4
{
	public interface IPassiveSkillDataPerRound_Game
	{

		void FreezeMove (IRound round, IRoundStats roundStats);

		void FreezeMoveByCompanion ();

		void ResetAtCombo ();

		void UpdateNormalScore (Entitas.Entity item);

		void UpdateLayerScore (Entitas.Entity item);

		/// <summary>
		/// affectedIndices defaults to null, so callers may leave it out.
		/// </summary>
		void UpdateItemComponent (Entitas.Entity item, List<int> affectedIndices = null);

		void UpdateCombo (Combo combo);

		void UpdateFirstCombo (Combo combo);

		void InitGame ();

		void InitPassiveSkills ();

		void UpdateBoss (IBoss boss, ItemEvents.Event itemEvent, IObjectives objectives, int damage);

		void UpdateBombFlag ();

		void UpdateCompanionFlag ();

		void UpdateCompanionFlagSp ();
	}
}
