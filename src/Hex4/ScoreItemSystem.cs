/*
 * Adds score at the item's board index equal to its scoring value times the pending ToBeScored
 * amount, for example 10 × 3 = 30. It updates the passive skill data first and then drops
 * ToBeScored.
 */
using Entitas;

namespace Alsanor.Hex4 {
	public class ScoreItemSystem : Hex4System {
		[Inject] public IScore score { get; set; }
		[Inject] public IPassiveSkillDataPerRound_Game passiveSkillDatarPer_Game { get; set; }
		protected override int[] GetTypeIds() {
			return new int[] {
				CId.ScoringValue,
				CId.ToBeScored
			};
		}
		protected override void Process(Entity item) {
			passiveSkillDatarPer_Game.UpdateNormalScore(item);

			int index = item.GetComponent<BoardPosition>(CId.BoardPosition).index;
			ScoringValue scoringValue = item.GetComponent<ScoringValue>(CId.ScoringValue);
			ToBeScored toBeScored = item.GetComponent<ToBeScored>(CId.ToBeScored);
			score.AddScore(scoringValue.amount * toBeScored.amount, index);
			item.RemoveComponent(CId.ToBeScored);
		}
	}
}
