/*
 * Tallies objective progress per color, per item type and per companion skill type. It keeps both
 * int and float counts by type, a combined count over a list of colors, and separate OMC counts by
 * type and color that sit beside a CountOneMoveClear step.
 */
using System.Collections.Generic;

namespace Alsanor.Hex4
{
	public interface IObjectives
	{
		IDictionary<ColorId, int> colors { get; }

		IDictionary<ItemTypeId, int> types { get; }

		/// <summary>
		/// A call without num passes 1 here, but a call to AddTypeFloat without num passes 0.0f.
		/// </summary>
		void AddType (ItemTypeId type, int num = 1);
		void AddTypeFloat (ItemTypeId type, float num = 0.0f);

		void AddSkill (CompanionTypeId skillType, int num = 1);

		float GetTypeFloat (ItemTypeId type);
		int GetTypeCount (ItemTypeId type);



		void AddColor (ColorId color, int num = 1);

		int GetColorCount (ColorId color);

		/// <summary>
		/// This overload returns one int for a whole list of colors, and the implementation decides
		/// how the per-color counts combine.
		/// </summary>
		int GetColorCount (IList<ColorId> colors);

		int GetSkillCount (CompanionTypeId skillType);

		int GetTotalSkillCount ();

		int GetOMCTypeCount (ItemTypeId type);

		int GetOMCColorCount (ColorId color);

		void CountOneMoveClear ();
	}
}
