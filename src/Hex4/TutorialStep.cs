/*
 * Reads one tutorial step's settings from a JSON node, giving each missing key a default, and
 * answers board queries from its string rows. GetItemType reads one character from the "types"
 * rows. GetRefillColor walks the "refill" rows from the last one upward, one row per call for each
 * column, using per-column counters. Update leaves those counters alone; only Reset restarts the
 * refill order.
 */
using System.Collections.Generic;
using Alsanor.Foundation.Json;
using Alsanor.Utils;
using Alsanor.Utils.Math;
using System;

namespace Alsanor.Hex4 
{
	public class TutorialStep : IUpdateable
	{
		private const string SHOW_COMPANION_BAR     = "showCompanionBar";
		private const string SHOW_BOOST_BAR         = "showBoostBar";
		private const string SHOW_ARROW             = "showArrow";
		private const string ARROW_POSITION         = "arrowPosition";
		private const string COMPANION_CHARGE       = "companionCharge";
		private const string COMPANION_POSITION     = "companionPosition";
		private const string TRACK_ID               = "trackId";
		private const string TRACK_NAME             = "trackName";
		private const string DISABLED_ITEMS         = "disabledItems";

		/// <summary>
		/// Index x holds how many times GetRefillColor has been called for column x since the last
		/// Reset.
		/// </summary>
		private IList<int> 	_refillCounter  = new List<int>();

		public string        textKey               { get; set; }
		public IList<JSONNode>	types           { private get; set; }
		public IList<JSONNode> refillColors 	  { private get; set; }
		public bool          touchToContinue       { get; private set; }
		public bool          showCompanionBar      { get; private set; }
		public bool          showBoostBar          { get; private set; }
		public bool          showArrow             { get; private set; }
		public ArrowPostion  arrowPosition         { get; private set; }
		public float         companionCharge       { get; private set; }
		public IList<Vector2<int>> helpingHand     { get; set; }
		public int           trackId               { get; set; }
		public string        trackName             { get; set; }
		public CharacterPosition companionPosition { get; set; }
		public int 			 companionSwapColor    { get; set; }
		public CharacterState characterState       { get; set; }
		public List<string>  disabledItems         { get; set; }
		public string        highlightButton       { get; set; }
		public string        highlightPanel        { get; set; }
		public string        specialMethod         { get; set; }
		public int           handIndex             { get; set; }
		public float         delay                 { get; set; }

		public bool          transparent			{ get; set; }

		public TutorialStep()
		{
			helpingHand	    = new List<Vector2<int>>();
			disabledItems   = new List<string>();
			// Update sets trackId to 0, not -1, when the key is missing, so -1 holds only before
			// the first Update.
			trackId			= -1;
		}
		
		public void Reset()
		{
			_refillCounter.Clear();
		}

		public void Update(JSONNode data)
		{
			textKey       = data.GetString("text");
			types	      = data.GetCollection("types");
			// A null default lets GetRefillColor return null for steps without refill data.
			refillColors  = data.GetCollection("refill", null);

			touchToContinue = data.GetBoolean("touchToContinue", false);

			showCompanionBar = data.GetBoolean(SHOW_COMPANION_BAR, false);
			// Unlike the other flags, the boost bar is shown unless the data sets it to false.
			showBoostBar     = data.GetBoolean(SHOW_BOOST_BAR, true);
			showArrow        = data.GetBoolean(SHOW_ARROW, false);
			// A missing key gives ArrowPostion.None; otherwise the string is parsed as an enum
			// name.
			arrowPosition    = data.HasKey(ARROW_POSITION) ? EnumUtils.ParseEnum<ArrowPostion>(data.GetString(ARROW_POSITION)) : ArrowPostion.None;


			companionCharge = data.GetFloat(COMPANION_CHARGE, 0.0f);

			// For example, 0.5 becomes 0.51, while 0 and values up to 0.01 are kept unchanged.
			if(companionCharge > 0.01f)
			{
				// Add delta so it open the heart bar but we dont play the charging noise.
				companionCharge += 0.01f;
			}

			companionPosition = data.HasKey(COMPANION_POSITION) ? EnumUtils.ParseEnum<CharacterPosition>(data.GetString(COMPANION_POSITION)) : CharacterPosition.bottom;
            companionSwapColor = data.GetInt("companionSwapColor", -1);
			characterState = data.HasKey("characterState") ? 
				EnumUtils.ParseEnum<CharacterState>(data.GetString("characterState")) : CharacterState.idle_75;

			highlightButton = data.GetString("highlightButton", null);
			highlightPanel  = data.GetString("highlightPanel", null);
			delay   = data.GetFloat("delay", 0.0f);
			specialMethod = data.GetString("specialMethod", null);

			handIndex = data.GetInt("handIndex", 1);

			transparent = data.GetBoolean("transparent", false);

			// The lists are cleared before refilling, so calling Update again does not keep
			// earlier entries.
			helpingHand.Clear();
			
			JSONArray helpingHandArray = data.GetCollection("helpingHand");
			if(helpingHandArray != null)
			{
				for(int i = 0, c = helpingHandArray.Count; i < c; i++)
				{
					JSONNode node = helpingHandArray[i];
					Vector2<int> position = new Vector2<int>();
					// A missing coordinate defaults to 0.
					position.x = node.GetInt("x", 0);
					position.y = node.GetInt("y", 0);
					
					helpingHand.Add(position);
				}
			}

			trackId = data.GetInt(TRACK_ID, 0);
			trackName = data.GetString(TRACK_NAME);

			disabledItems.Clear();
			JSONArray itemArray = data.GetCollection(DISABLED_ITEMS);
			if(itemArray != null)
			{
				foreach(JSONNode node in itemArray)
				{
					disabledItems.Add(node.AsString());
				}
			}
		}

		public string GetItemType(int x, int y)
		{
			// Row y is a string with one character per column; for row "ABC" and x = 1 the result
			// is "B". Substring throws if x is past the end of the row.
			string typeRow = types[y].AsString();
			return typeRow.Substring(x, 1);
		}

		public string GetRefillColor(int x, int ydd)
		{
			string result = null;

			// Pads the counter list with zeros until index x exists; an empty list and x = 2 gets
			// three entries.
			for(int i = _refillCounter.Count; i <= x; i++)
			{
				_refillCounter.Add (0);
			}

			// The counter advances before the null check, so every call counts even without refill
			// data.
			int rowIndex = ++_refillCounter[x];

			if(refillColors == null)
			{
				return null;
			}
			// With 3 rows, calls 1, 2 and 3 for a column read rows 2, 1 and 0. A fourth call gives
			// -1 and falls through to null.
			int refillIndex = refillColors.Count - rowIndex;

			if(refillIndex > -1 && refillColors.Count > 0  && refillIndex < refillColors.Count)
			{
				try
				{
					string colorString = refillColors[refillIndex].AsString();
					result = colorString.Substring(x, 1);
					// A "-" character marks a cell with no preset colour.
					result = result == "-" ? null : result; 
				}
				catch(Exception)
				{
					// A row shorter than x + 1 characters makes Substring throw; the exception is
					// caught here and null is returned.
					return null; 
				}
			}

			return result;
		}
	}
}
