/*
 * Holds one avatar item read from JSON. Update copies ids, names and the animation value and
 * rebuilds a three-entry buff list from the skill ids, while the id helpers derive values from the
 * icon name.
 */
using Alsanor.Foundation.Json;
using System.Collections.Generic;

namespace Alsanor.Hex4
{
	public class AvatarItem : IAvatarItem, IUpdateable
	{
		private List<int> buffList = new List<int>();

		public int id { get;  set;}
		public int skill_type { get; set; }  //1 主动技能 2 负面效果
		public int skill_id { get; set; }
		public int skill_id_2 { get; set; }
		public int skill_id_3 { get; set; }
		public string attach_name { get; set; }
		public string item_name { get; set; }
		public string icon_name { get; set; }
		public string item_des { get; set; }
		public string item_des_key { get; set; }
		public int anim { get; set; }

		public void Update (JSONNode data)
		{
			id = data.GetInt ("id");
			skill_id = data.GetInt ("skill_id");
			skill_id_2 = data.GetInt ("skill_id_2");
			skill_id_3 = data.GetInt ("skill_id_3");
			skill_type = data.GetInt ("skill_type");
			attach_name = data.GetString ("attach_name");
			item_name = data.GetString ("item_name");
			icon_name = data.GetString ("icon_name");
			// The description key goes into item_des_key; item_des itself is not set here.
			item_des_key = data.GetString ("item_des");
			anim = data.GetInt ("anim");

			// Clearing first keeps repeated Updates at exactly three entries, zeros included for
			// unused skill slots.
			buffList.Clear ();
			buffList.Add (skill_id);
			buffList.Add (skill_id_2);
			buffList.Add (skill_id_3);
		}

		public int GetAvatarID ()
		{
			// Parses the text before the first underscore, e.g. "10203_icon" gives 10203; a
			// non-numeric prefix throws.
			return int.Parse (icon_name.Split ('_') [0]);
		}

		public int GetAvatarType ()
		{
			int avatar_id = GetAvatarID ();
			// Dividing then multiplying rounds the id down to a multiple of CHARACTER_NUM_LIMIT,
			// e.g. 10203 with a limit of 100 gives 10200.
			int avatar_type = avatar_id / CharacterConstants.CHARACTER_NUM_LIMIT;
			avatar_type = avatar_type * CharacterConstants.CHARACTER_NUM_LIMIT;
			return avatar_type;
		}

		public List<int> GetBuffList ()
		{
			// Returns the list itself, so a caller's changes alter it until the next Update.
			return buffList;
		}
	}
}
