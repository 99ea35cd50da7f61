/*
 * Keeps the level sequence loaded from a JSON "content" object, lets callers insert, delete and
 * move levels, and writes the sequence back out. Update rebuilds two things: a list sorted by each
 * entry's "n" value, and a dictionary keyed by that value. The level property reads the list by
 * currentLevelIndex below SPECIAL_LEVEL_START and reads the dictionary otherwise. The injected
 * settings, gameConfig and colors must be set before Update, because each new Level receives them.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using Alsanor.Foundation.Json;

namespace Alsanor.Hex4
{
	// 关卡列表
	public class LevelList : IUpdateable, ILevelList
	{
		public const int SPECIAL_LEVEL_START = 999;
		public const string POSITION_KEY = "n";

		private Dictionary<int, ILevel> levelDic = new Dictionary<int, ILevel>();
		private List<ILevel> _levels = new List<ILevel>();

		[Inject]
		public ISettings settings { get; set; }

		[Inject]
		public IColors colors { get; set; }

		[Inject]
		public IGameConfig gameConfig { get; set; }

		//ILevelList
		public IList<ILevel> levels {
			get {
				// Callers get a read-only wrapper over the live list, so edits must go through
				// AddAt, Delete and MoveBy.
				return _levels.AsReadOnly();
			}
		}

		public ILevel level {
			get {
				//level for start
				if (currentLevelIndex < SPECIAL_LEVEL_START) {
					return _levels [currentLevelIndex];
				}
				//special level for finding the end
				return levelDic [currentLevelIndex];
			}
		}

		public int currentLevelIndex{ set;get;}

		public LevelList ()
		{
		}

		//IUpdateable
		public void Update (JSONNode data)
		{
			_levels.Clear ();
			levelDic.Clear ();

			JSONObject content = data.GetDictionary ("content", null);

			Dictionary<ILevel, int> positionLookup = new Dictionary<ILevel, int> ();

			//for sort
			foreach (string key in content.Keys) {
				JSONNode lv = content [key];
				ILevel level = new Level (settings, gameConfig, colors);
				level.Update (lv);

				_levels.Add (level);

				// An entry without "n" gets position 0; when two entries share a position,
				// levelDic keeps the later one.
				var pos = lv.GetInt (POSITION_KEY, 0);
				positionLookup [level] = pos;
				levelDic [pos] = level;
			}

			_levels.Sort((ILevel a, ILevel b) => {
				return positionLookup[a].CompareTo(positionLookup[b]);
			});
		}

		public void AddAt (int index, ILevel level)
		{
			if (index == _levels.Count) {
				_levels.Insert (index, level);
			} else {
				_levels.Insert (index, level);
			}
		}

		public void Delete (int index)
		{
			_levels.RemoveAt (index);
		}

		public int MoveBy (int index, int steps)
		{
			// When the target index is out of range the list is left as is, but the returned index
			// is still clamped. With 5 levels, index 1 and steps 3 gives 4 and the level is
			// appended. Index 3 and steps -5 gives -2, nothing moves, and 0 is returned.
			int maxIndex = _levels.Count - 1;
			int newIndex = index + steps;
			ILevel level = _levels [index];
			if (steps < 0) {
				if (newIndex >= 0) {
					_levels.RemoveAt (index);
					_levels.Insert (newIndex, level);
				}
			}
			//move forward
			else if (steps > 0) {
				if (newIndex < maxIndex) {
					_levels.RemoveAt (index);
					_levels.Insert (newIndex, level);
				} else if (newIndex == maxIndex) {
					_levels.RemoveAt (index);
					_levels.Add (level);
				}
			}
			newIndex = Mathf.Max (0, newIndex);
			newIndex = Mathf.Min (maxIndex, newIndex);
			return newIndex;
		}

		public IDictionary<string, object> Serialize ()
		{
			var dic = new Dictionary<string, object> ();
			dic ["content"] = GetLevelData ();
			return dic;
		}

		private IDictionary<string, object> GetLevelData ()
		{
			var content = new SortedDictionary<string, object>();
			for (int i = 0, _count = _levels.Count; i < _count; i++) {
				var lv = _levels [i];
				int id = lv.levelNum;
				// A level numbered 1000 or more keeps its number and is stored at number-1, so
				// 1005 goes under key "1004". Other levels are renumbered i+1 at key i, so the
				// third becomes 3 under "0002".
				if (id >= 1000) {
					int pos = id - 1;
					var val = lv.Serialize();
					val[POSITION_KEY] = pos;
					content[pos.ToString("0000")] = val;
				}
				else 
				{
					lv.levelNum = i + 1;
					var val = lv.Serialize();
					val[POSITION_KEY] = i;
					content[i.ToString("0000")] = val;
				}
			}
			return content;
		}
	}
}
