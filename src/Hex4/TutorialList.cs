/*
 * Builds a map from level name to tutorial out of the "content" array. Lookups fall back to one
 * shared empty tutorial instead of returning null.
 */
using Alsanor.Foundation.Json;
using System.Collections.Generic;

namespace Alsanor.Hex4
{
	public class TutorialList : IUpdateable, ITutorialList
	{ 
		private ITutorial _noTutorial;

		private readonly IDictionary<string, ITutorial> _tutorials = new Dictionary<string, ITutorial>();

		public TutorialList()
		{
			_noTutorial  = new Tutorial();
		}
	 
		public void Update(JSONNode data)
		{
			// Each Update replaces the whole set, so a level missing from the new data loses its
			// tutorial.
			_tutorials.Clear();
			JSONArray tutorialArray = data.GetCollection("content");
		 
			foreach(JSONNode node in tutorialArray)
			{ 
				string levelName = node.GetString("levelName");

				ITutorial tutorial = new Tutorial();
				tutorial.Update(node);
			 
				// With duplicate level names, the later entry wins.
				_tutorials[levelName] = tutorial;
			}
		}

		public ITutorial GetTutorial(string levelName)
		{ 
			ITutorial tutorial = null;
			_tutorials.TryGetValue(levelName, out tutorial);
			return tutorial ?? _noTutorial;
		}
	}
}
