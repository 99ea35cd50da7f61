/*
 * IUpdateable ordered list of levels with a current index and level. It supports insert and
 * delete. MoveBy shifts an entry by a step count and returns an int.
 */
using System.Collections.Generic;
using Alsanor.Foundation.Json;

namespace Alsanor.Hex4
{
	public interface ILevelList : IUpdateable
	{
		int currentLevelIndex { get; set; }
		IList<ILevel> levels { get; }

		ILevel level { get; }

		void AddAt(int index, ILevel level);

		void Delete(int selectedIndex);

		int MoveBy(int selectedIndex, int steps);

		IDictionary<string, object> Serialize();

	}
}
