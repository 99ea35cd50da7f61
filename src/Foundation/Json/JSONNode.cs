using System;
using System.Collections.Generic;
using System.Globalization;

namespace Alsanor.Foundation.Json
{
	/// <summary>
	/// One value of a JSON document: a string, number, bool or null here, an object in JSONObject
	/// and an array in JSONArray. Reads never throw: a missing key, a null or a value of another
	/// type gives the default passed in (0, false, null). Numbers and strings convert both ways,
	/// so GetInt reads 3 from 3, 3.7 or "3", and GetString reads "3" from 3.
	/// Changing a node goes through Alsanor.Foundation.Json.Mutable.
	/// </summary>
	public class JSONNode
	{
		private readonly object _value;

		public JSONNode(object value)
		{
			_value = value;
		}

		protected JSONNode()
		{
		}

		/// <summary>
		/// The plain value: string, bool, long, double (or another number that was added) or null.
		/// Objects and arrays have none.
		/// </summary>
		public object value
		{
			get { return _value; }
		}

		public bool IsNull
		{
			get { return _value == null && !(this is JSONObject) && !(this is JSONArray); }
		}

		public virtual int Count
		{
			get { return 0; }
		}

		#region Keyed reads (objects only; any other node has no keys)

		public virtual bool HasKey(string key)
		{
			return false;
		}

		/// <summary>
		/// The node under key, or null when there is none.
		/// </summary>
		public virtual JSONNode Get(string key)
		{
			return null;
		}

		public int GetInt(string key, int defaultValue = 0)
		{
			return ReadKey(key, defaultValue, (node, fallback) => node.AsInt(fallback));
		}

		public long GetLong(string key, long defaultValue = 0)
		{
			return ReadKey(key, defaultValue, (node, fallback) => node.AsLong(fallback));
		}

		public float GetFloat(string key, float defaultValue = 0f)
		{
			return ReadKey(key, defaultValue, (node, fallback) => node.AsFloat(fallback));
		}

		public double GetDouble(string key, double defaultValue = 0d)
		{
			return ReadKey(key, defaultValue, (node, fallback) => node.AsDouble(fallback));
		}

		public bool GetBoolean(string key, bool defaultValue = false)
		{
			return ReadKey(key, defaultValue, (node, fallback) => node.AsBoolean(fallback));
		}

		public string GetString(string key, string defaultValue = null)
		{
			return ReadKey(key, defaultValue, (node, fallback) => node.AsString(fallback));
		}

		public JSONArray GetCollection(string key, JSONArray defaultValue = null)
		{
			return ReadKey(key, defaultValue, (node, fallback) => node.AsCollection(fallback));
		}

		public JSONObject GetDictionary(string key, JSONObject defaultValue = null)
		{
			return ReadKey(key, defaultValue, (node, fallback) => node.AsDictionary(fallback));
		}

		/// <summary>
		/// The array under key as numbers (an element that is no number reads as 0); defaultValue
		/// when the key is missing or holds no array.
		/// </summary>
		public List<int> GetIntList(string key, List<int> defaultValue = null)
		{
			JSONArray array = GetCollection(key, null);
			if (array == null)
			{
				return defaultValue;
			}
			List<int> result = new List<int>();
			foreach (JSONNode node in array)
			{
				result.Add(node.AsInt());
			}
			return result;
		}

		/// <summary>
		/// The node under key read by read, or defaultValue when there is none.
		/// </summary>
		private T ReadKey<T>(string key, T defaultValue, Func<JSONNode, T, T> read)
		{
			JSONNode node = Get(key);
			return node == null ? defaultValue : read(node, defaultValue);
		}

		#endregion

		#region Reads of this node's own value

		public long AsLong(long defaultValue = 0)
		{
			double number;
			if (_value is long)
				return (long)_value;
			if (_value is int)
				return (int)_value;
			if (TryGetNumber(out number) && !double.IsNaN(number)
			    && number >= long.MinValue && number <= long.MaxValue)
				return (long)number;
			return defaultValue;
		}

		public int AsInt(int defaultValue = 0)
		{
			long number = AsLong(long.MinValue);
			if (number == long.MinValue || number < int.MinValue || number > int.MaxValue)
				return defaultValue;
			return (int)number;
		}

		public double AsDouble(double defaultValue = 0d)
		{
			double number;
			return TryGetNumber(out number) ? number : defaultValue;
		}

		public float AsFloat(float defaultValue = 0f)
		{
			double number;
			return TryGetNumber(out number) ? (float)number : defaultValue;
		}

		public bool AsBoolean(bool defaultValue = false)
		{
			if (_value is bool)
				return (bool)_value;

			string text = _value as string;
			if (text != null)
			{
				bool parsed;
				if (bool.TryParse(text.Trim(), out parsed))
					return parsed;
			}

			double number;
			if (_value != null && TryGetNumber(out number))
				return number != 0d;
			return defaultValue;
		}

		/// <summary>
		/// A string as it is; a number or bool as its JSON text ("3", "0.5", "true"); null, an
		/// object or an array gives defaultValue.
		/// </summary>
		public string AsString(string defaultValue = null)
		{
			if (_value == null)
				return defaultValue;
			if (_value is string)
				return (string)_value;
			if (_value is bool)
				return (bool)_value ? "true" : "false";
			return JSONWriter.FormatNumber(_value);
		}

		public virtual JSONArray AsCollection(JSONArray defaultValue = null)
		{
			return defaultValue;
		}

		public virtual JSONObject AsDictionary(JSONObject defaultValue = null)
		{
			return defaultValue;
		}

		private bool TryGetNumber(out double number)
		{
			number = 0d;
			if (_value == null || _value is bool)
				return false;

			string text = _value as string;
			if (text != null)
				return double.TryParse(text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out number);

			IConvertible convertible = _value as IConvertible;
			if (convertible == null)
				return false;
			if (_value is float)
			{
				// Through the shortest text, so 0.1f reads as 0.1 and not 0.100000001490116.
				number = double.Parse(((float)_value).ToString("R", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
				return true;
			}
			number = convertible.ToDouble(CultureInfo.InvariantCulture);
			return true;
		}

		#endregion

		/// <summary>
		/// The node as compact JSON text.
		/// </summary>
		public override string ToString()
		{
			return JSONWriter.Write(this, false, 1, ' ');
		}
	}
}
