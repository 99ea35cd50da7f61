/*
 * Level editor state: enabled and active flags, a category index and brush index, get-only current
 * category and brush, a selected cell index, and the keys used for categories.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Hex4
{
	public interface ILevelEditor
	{
		bool isEnabled { get; set; }
		bool isActive { get; set; }
		int categoryIndex { get; set; }
		IList<BrushCategory> brushCategories { get; }
		BrushCategory brushCategory { get; }
		int brushIndex { get; set; }
		BrushData currentBrush { get; }
		int selectedIndex { get; set; }

		IList<KeyCode> GetCategoryKeys();
	}
}
