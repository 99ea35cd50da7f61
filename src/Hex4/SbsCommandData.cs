/*
 * Holds one server command read from a JSON object and writes it back under the same keys. Update
 * reads every field, using 0 or false when a key is absent, and derives arg from the first element
 * of args. Serialize writes the stored fields, leaves out args when it is absent, and leaves out
 * arg because arg is derived.
 */
using Alsanor.Foundation.Json;
using Alsanor.Foundation.Json.Mutable;

namespace Alsanor.Hex4
{
	public class SbsCommandData
	{
		public bool success { get; set; }
		public int completed_at { get; set; }

		public int created_at { get; private set; }
		public string name { get; private set; }
		public string id { get; private set; }
		public string arg { get; private set; }
		public JSONArray args { get; private set; }

		public const string CREATED_AT_KEY = "created_at";
		public const string COMPLETED_AT_KEY = "completed_at";
		public const string SUCCESS_KEY = "success";
		public const string NAME_KEY = "name";
		public const string ID_KEY = "id";
		public const string ARGUMENTS_KEY = "args";

		public virtual void Update(JSONNode node)
		{
			created_at = node.GetInt(CREATED_AT_KEY, 0);
			completed_at = node.GetInt(COMPLETED_AT_KEY, 0);
			success = node.GetBoolean(SUCCESS_KEY, false);
			name = node.GetString(NAME_KEY);
			id = node.GetString(ID_KEY);
			args = node.GetCollection(ARGUMENTS_KEY);

			// arg is the string "0" when args is missing or empty, or when its first element has
			// an empty string form. For example, args ["5", "x"] gives arg "5".
			arg = "0";
			if (args != null && args.Count > 0 && !string.IsNullOrEmpty(args[0].AsString()))
				arg = args[0].AsString();
		}

		public virtual JSONNode Serialize()
		{
			var node = JSON.Factory.CreateObjectAsNode();
			node.Add(CREATED_AT_KEY, created_at);
			node.Add(COMPLETED_AT_KEY, completed_at);
			node.Add(SUCCESS_KEY, success);
			node.Add(NAME_KEY, name);
			node.Add(ID_KEY, id);
			if (args != null)
				node.Add(ARGUMENTS_KEY, args);

			return node;
		}

		public override string ToString ()
		{
			return string.Format ("[SbsCommand: created_at={0}, completed_at={1}, success={2}, name={3}, id={4}, arg={5}]", created_at, completed_at, success, name, id, arg);
		}

	}
}
