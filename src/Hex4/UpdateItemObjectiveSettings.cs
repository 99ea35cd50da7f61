using System.Collections.Generic;
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Brings the item goals of the level being edited in line with what the editor placed
	/// (UpdateItemObjectiveSettingsSignal, before the edited level is played or saved): layered
	/// items (= in the items layer), cages (# in the covers), creators (C in the fields) and
	/// background fields (X in the fields). UpdateExplicitObjective does it for one kind on any
	/// level (the level list's tool runs it on every level).
	/// </summary>
	public class UpdateItemObjectiveSettings : Command
	{
		[Inject]
		public ILevelList levelList { get; set; }

		public override void Execute()
		{
			ILevel level = levelList.level;
			if (level == null)
			{
				return;
			}
			UpdateExplicitObjective(level, ItemTypeId.Layered, ConfigLayerId.ITEMS, "=", false);
			UpdateExplicitObjective(level, ItemTypeId.Caged, ConfigLayerId.COVERS, ConfigCoverType.CAGED, false);
			UpdateExplicitObjective(level, ItemTypeId.Creator, ConfigLayerId.FIELDS, ConfigFieldType.CREATOR, false);
			UpdateExplicitObjective(level, ItemTypeId.BackgroundField, ConfigLayerId.FIELDS, ConfigFieldType.BACKGROUND, true);
		}

		/// <summary>
		/// The goal of typeId becomes the hitpoints of all the cells whose code in layerId is
		/// typeCode (a cell without hitpoints counts one), since every hitpoint they lose counts for
		/// the goal. A level with none of them loses that goal; a level without that goal gets it
		/// only when addWhenPresent is set.
		/// </summary>
		public static void UpdateExplicitObjective(ILevel level, ItemTypeId typeId, string layerId, string typeCode, bool addWhenPresent)
		{
			int total = 0;
			for (int y = 0; y < level.height; y++)
			{
				for (int x = 0; x < level.width; x++)
				{
					if (level.GetFromLayer(layerId, ConfigLayerId.TYPES, x, y) != typeCode)
					{
						continue;
					}
					int hitpoints;
					string value = level.GetFromLayer(layerId, ConfigLayerId.HITPOINTS, x, y);
					if (!int.TryParse(value, out hitpoints) || hitpoints < 1)
					{
						hitpoints = 1;
					}
					total += hitpoints;
				}
			}

			IDictionary<ItemTypeId, int> goals = level.typeWinningConditions;
			if (total == 0)
			{
				goals.Remove(typeId);
			}
			else if (goals.ContainsKey(typeId) || addWhenPresent)
			{
				goals[typeId] = total;
			}
		}
	}
}
