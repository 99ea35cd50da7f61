using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Alsanor.Foundation.Json;

namespace Alsanor.Hex4
{
	/// <summary>
	/// The texts of the player's language, by key. SetDataFromConfig takes the language's config
	/// (JSON text): an object of key to text, or {"content": [{"key", "value"}]}. Texts are
	/// string.Format patterns ({0}, {1} ... take the values). A key with no text gives the key
	/// itself, so that a missing text shows where it is missing.
	/// </summary>
	public class LocalizationService : MonoBehaviour, ILocalizationService
	{
		/// <summary>
		/// A text key that can vary with a count: GetText(key, amount) looks for "key_amount"
		/// ("ui_lives_0"), then "key_one" for 1 or "key_other" for any other amount, then "key".
		/// </summary>
		public class LocalizationKey
		{
			public LocalizationKey(string key)
			{
				this.key = key ?? string.Empty;
			}

			public string key { get; private set; }

			public override string ToString()
			{
				return key;
			}
		}

		private Dictionary<string, string> _texts = new Dictionary<string, string>();
		private string _language;

		/// <summary>
		/// Only records the language: its texts come with SetDataFromConfig (RefreshFromConfig
		/// hands over the texts of LocalFontContainer's language).
		/// </summary>
		public void SetLanguage(string languageIsoCode)
		{
			_language = languageIsoCode;
			Log.Info("LOCALIZATION : LANGUAGE " + _language);
		}

		public void SetDataFromConfig(string dic)
		{
			Dictionary<string, string> texts = new Dictionary<string, string>();
			JSONNode root = string.IsNullOrEmpty(dic) ? null : JSON.Deserialize(dic);
			JSONObject flat = root == null ? null : root.AsDictionary();
			JSONArray entries = root == null ? null : root.GetCollection("content");

			if (entries != null)
			{
				foreach (JSONNode entry in entries)
				{
					string key = entry.GetString("key");
					if (key != null)
						texts[key] = entry.GetString("value", entry.GetString("text", string.Empty));
				}
			}
			else if (flat != null)
			{
				foreach (KeyValuePair<string, JSONNode> pair in flat)
				{
					string text = pair.Value == null ? null : pair.Value.AsString();
					if (text != null)
						texts[pair.Key] = text;
				}
			}
			_texts = texts;
			Log.Info("LOCALIZATION : " + texts.Count + " TEXTS LOADED");
		}

		public string GetText(string key, params object[] values)
		{
			if (string.IsNullOrEmpty(key))
				return string.Empty;
			string text;
			if (!_texts.TryGetValue(key, out text))
				return key;
			return Format(text, values);
		}

		public string GetText(LocalizationKey key, int amount, params object[] values)
		{
			if (key == null || key.key.Length == 0)
				return string.Empty;
			string text;
			if (!_texts.TryGetValue(key.key + "_" + amount.ToString(CultureInfo.InvariantCulture), out text)
				&& !_texts.TryGetValue(key.key + (amount == 1 ? "_one" : "_other"), out text)
				&& !_texts.TryGetValue(key.key, out text))
			{
				return key.key;
			}
			if (values == null || values.Length == 0)
				values = new object[] { amount };
			return Format(text, values);
		}

		private static string Format(string text, object[] values)
		{
			if (values == null || values.Length == 0)
				return text;
			try
			{
				return string.Format(text, values);
			}
			catch (FormatException)
			{
				Log.Warning("LOCALIZATION : TEXT DOES NOT TAKE " + values.Length + " VALUES", text);
				return text;
			}
		}
	}
}
