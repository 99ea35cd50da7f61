using System;

namespace Alsanor.Hex4
{
	/// <summary>
	/// One editable entry of the level settings panel: what it stands for (a colour, item type or
	/// skill name) and its amount (a count or a ratio), which the editor edits in place.
	/// </summary>
	[Serializable]
	public class LevelSettingsIcon
	{
		public string _id;
		public int _amount;

		public LevelSettingsIcon(string id, int amount)
		{
			_id = id;
			_amount = amount;
		}
	}
}
