/*
 * Declares a score with a total and a by-skill amount, adds that carry a field index, a per-field
 * lookup by that index, a float multiplier and Reset.
 */
namespace Alsanor.Hex4
{
	public interface IScore
	{
		int amount { get; set; }

		int amountBySkill { get; set; }

		void AddScore (int amount, int fieldIndex);

		void SetMultiplier (float multiplier);

		int GetFieldScore (int fieldIndex);

		void Reset ();
	}
}
