using Entitas;
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Scores a hit on a layered item (ScoreItemHitsSignal, before the hit takes its hitpoint):
	/// an item with LayerScoring is worth the settings' scoreObjectiveLayer a layer when the level
	/// collects its type, else scoreObstacleLayer, scaled by its Score_Scale where one is set and
	/// raised by the passive skills. The hit is scored with the others in the scoring phase
	/// (ScoringValue times the hits counted in ToBeScored).
	/// </summary>
	public class ScoreItemHits : Command
	{
		[Inject]
		public Entity item { get; set; }

		[Inject]
		public ISettings settings { get; set; }

		[Inject]
		public ILevel level { get; set; }

		[Inject]
		public IPassiveSkillDataPerRound_Game passiveSkillDataPerRound_Game { get; set; }

		public override void Execute()
		{
			if (item == null || !item.HasComponent(CId.LayerScoring) || item.HasComponent(CId.PreventScoring))
			{
				return;
			}
			Hitpoints hitpoints = item.GetComponent<Hitpoints>(CId.Hitpoints);
			if (hitpoints == null || hitpoints.amount <= 0)
			{
				return;
			}

			ItemType type = item.GetComponent<ItemType>(CId.ItemType);
			bool objective = type != null && level.IsObjectiveType(type.id);
			float value = objective ? settings.scoreObjectiveLayer : settings.scoreObstacleLayer;
			Score_Scale scale = item.GetComponent<Score_Scale>(CId.Score_Scale);
			if (scale != null && scale.scale > 0f)
			{
				value *= scale.scale;
			}

			if (!item.HasComponent(CId.ScoringValue))
			{
				item.AddComponent<ScoringValue>(CId.ScoringValue).amount = (int)value;
				passiveSkillDataPerRound_Game.UpdateLayerScore(item);
			}

			if (item.HasComponent(CId.ToBeScored))
			{
				item.GetComponent<ToBeScored>(CId.ToBeScored).amount += 1;
			}
			else
			{
				item.AddComponent<ToBeScored>(CId.ToBeScored);
			}
		}
	}
}
