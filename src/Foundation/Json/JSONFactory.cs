namespace Alsanor.Foundation.Json
{
	/// <summary>
	/// Makes empty nodes to fill through Alsanor.Foundation.Json.Mutable.
	/// </summary>
	public class JSONFactory
	{
		public JSONObject CreateObject()
		{
			return new JSONObject();
		}

		/// <summary>
		/// An empty JSONObject typed as its base, for code that builds plain nodes.
		/// </summary>
		public JSONNode CreateObjectAsNode()
		{
			return new JSONObject();
		}

		public JSONArray CreateArray()
		{
			return new JSONArray();
		}

		public JSONNode CreateValue(object value)
		{
			return JSONNodeBuilder.From(value);
		}
	}
}
