using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
	/// <summary>
	/// The bonus of a combo (ScoreComboSignal), on top of the score of its items: the settings'
	/// scoreComboItem for each item, times the combo's place in the chain of cascades (1 for the
	/// player's own combo, 2 for the first cascade, ...). It is scored at the middle cell of the
	/// combo, where its score text shows.
	/// </summary>
	public class ScoreCombo : Command
	{
		[Inject]
		public Combo combo { get; set; }

		[Inject]
		public IScore score { get; set; }

		[Inject]
		public ISettings settings { get; set; }

		[Inject]
		public IRound round { get; set; }

		public override void Execute()
		{
			if (combo == null || combo.items.Count == 0)
			{
				return;
			}
			int chain = round.cascades + 1;
			int bonus = settings.scoreComboItem * combo.items.Count * chain;
			score.AddScore(bonus, combo.items[combo.items.Count / 2]);
		}
	}
}
