/*
 * Holds one unlock entry read from JSON. Update overwrites every field, using 0, an empty string
 * or null (for the event) as defaults, and marks the entry as not yet executed.
 */
using Alsanor.Foundation.Json;

namespace Alsanor.Hex4
{
	public class UnlockConfig : IUpdateable, IUnlockConfig
	{
		public int id { get; set; }
		public int levelNO { get; set; }
		public string tutorialName { get; set; }
		public string eventName { get; set; }
		public string pic { get; set; }
		public string desc { get; set; }
		public bool executed { get; set; }
		public string title { get; set; }

		public void Update(JSONNode data)
		{
			
			// Cleared on each Update, so a reloaded entry counts as not yet run.
			executed = false;
			id = data.GetInt ("id", 0);
			levelNO = data.GetInt ("level_id", 0);
			tutorialName = data.GetString ("tutorial_name", string.Empty);
			// Unlike the other strings, the event defaults to null, so an absent event can be told
			// apart from an empty one.
			eventName = data.GetString ("event", null);
			pic = data.GetString ("pic",string.Empty);
			desc = data.GetString ("desc",string.Empty);
			title = data.GetString ("title",string.Empty);
		}

	}
}
