/*
 * Orders level views by parsing each view's name as a number, so "10" sorts after "9".
 */
namespace Alsanor.Hex4
{
	using System;
	using System.Collections.Generic;

	public class CompareName_New : IComparer<WorldMapLevelView_New>
	{
		public int Compare(WorldMapLevelView_New a, WorldMapLevelView_New b)
		{
			double numberA = double.Parse(a.name);
			double numberB = double.Parse(b.name);
			return Math.Sign(numberA - numberB);
		}
	}
}
