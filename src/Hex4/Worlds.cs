/*
 * Loads the list of worlds from config, each with a start level index, a background and a sound,
 * and finds the world a level belongs to.
 */
using System.Collections.Generic;
using Alsanor.Foundation.Json;

namespace Alsanor.Hex4
{
	public class World{
		public World()
		{
		}

		public int startIndex { get; set; }

		public string background { get; set; }

		public string sound { get; set; }
	}

	public class Worlds : IUpdateable, IWorlds
	{
		const string CONTENT = "content";
		private const string START = "start";
		private const string BACKGROUND = "background";
		private const string SOUND = "sound";

		private IList<World> _worlds = new List<World>();

		public Worlds()
		{
		}

		public void Update(JSONNode data)
		{
			// Clearing first makes each Update replace the whole list, kept in data order.
			_worlds.Clear();
			JSONArray worldList = data.GetCollection (CONTENT, null);
			for (int i=0; i< worldList.Count; i++) {
				JSONNode world = worldList [i];
				World temp = new World();
				temp.startIndex = world.GetInt(START,0);
				temp.background = world.GetString(BACKGROUND,null);
				temp.sound = world.GetString(SOUND, null);
				_worlds.Add (temp);
			}
		}

		/// <summary>
		/// Walks back from the last world and returns the first one whose start index is at or
		/// below the level, so worlds must be listed by ascending start. With starts 0, 20 and 40,
		/// level 25 gives the world at 20, and a level below every start gives null.
		/// </summary>
		public World GetWorldFor (int levelIndex) {
			for (int i = _worlds.Count - 1; i >= 0 ; i--) {
				World world = _worlds [i];
				if (world.startIndex <= levelIndex) {
					return world;
				}
			}
			return null;
		}
	}
}
