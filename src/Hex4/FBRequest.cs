/*
 * Wraps a Facebook request dictionary. It decodes the JSON data string when the dictionary is
 * assigned, and exposes type, sender and data through lookups that fall back to empty values when
 * a key or dictionary is missing.
 */
using Facebook.MiniJSON;
using System.Collections.Generic;

namespace Alsanor.Hex4
{
	public class FBRequest
	{
		private static readonly IDictionary<string, object> emptyDict = new Dictionary<string, object>();

		private IDictionary<string, object> _content;

		public FBRequest (string id)
		{
			this.id = id;
		}

		public string id
		{
			get;
			private set;
		}

		public IDictionary<string, object> content
		{
			get	{
				return _content;
			}
			// Changes the given dictionary in place: the data entry, expected to be a JSON string,
			// is replaced by its MiniJSON-parsed value, which data then reads as a dictionary.
			set {
				_content = value;
				string dataString = GetString(_content, FBParams.DATA);
				_content[FBParams.DATA] = Json.Deserialize(dataString);
			}
		}

		public string type
		{
			get { return GetString(data, FBParams.TYPE); }
		}

		public string senderName
		{
			get
			{
				var fromDict = GetDict (content, FBParams.FROM);
				return GetString(fromDict, FBParams.FIRST_NAME);
			}
		}

		public string senderId
		{
			get
			{
				var fromDict = GetDict(content, FBParams.FROM);
				return GetString(fromDict, FBParams.ID);
			}
		}

		public IDictionary<string, object> data
		{
			get
			{
				return GetDict(content, FBParams.DATA);
			}
		}


		private static IDictionary<string, object> GetDict(IDictionary<string, object> dict, string key)
		{
			return GetData<IDictionary<string, object>>(dict, key, emptyDict);
		}

		private static string GetString(IDictionary<string, object> dict, string key)
		{
			return GetData<string>(dict, key, string.Empty);
		}

		private static T GetData<T>(IDictionary<string, object> dict, string key, T defValue)
		{
			object result;
			if(dict != null && dict.TryGetValue(key, out result))
			{
				// A value of another type throws InvalidCastException instead of returning the
				// default.
				return (T)result;
			}

			return defValue;
		}
	}
}
