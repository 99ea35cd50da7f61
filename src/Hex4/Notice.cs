/*
 * Fills one notice from a config JSON row. Each field is read by its key with a default, so a
 * missing key gives an empty string, zero or false. Times go through ReadTime, which falls back to
 * its default whenever the text is missing, empty or fails to parse.
 */
using System;
using System.Globalization;
using Alsanor.Foundation.Json;

namespace Alsanor.Hex4
{
	/// <summary>
	/// One notice of the "notice_config" config; each key is the property's name. Times are
	/// text ("2024-01-31 12:00:00"); a notice without "start_time" has always started, one
	/// without "over_time" never ends.
	/// </summary>
	public class Notice : INotice
	{
		public int id { get; set; }
		public int order { get; set; }
		public int platform { get; set; }
		public String type { get; set; }
		public DateTime date { get; set; }
		public String title { get; set; }
		public String content { get; set; }
		public String pic_url { get; set; }
		public String pic_name { get; set; }
		public String jump_type { get; set; }
		public String jump_url { get; set; }
		public int lable_new { get; set; }
		public DateTime start_time { get; set; }
		public DateTime over_time { get; set; }
		public bool pop_up { get; set; }
		public int unlock_level { get; set; }
		public int lock_level { get; set; }
		public String version_min { get; set; }
		public String version_max { get; set; }
		public String lang { get; set; }

		public void Update(JSONNode data)
		{
			id = data.GetInt("id", 0);
			order = data.GetInt("order", 0);
			platform = data.GetInt("platform", 0);
			type = data.GetString("type", string.Empty);
			date = ReadTime(data, "date", DateTime.MinValue);
			title = data.GetString("title", string.Empty);
			content = data.GetString("content", string.Empty);
			pic_url = data.GetString("pic_url", string.Empty);
			pic_name = data.GetString("pic_name", string.Empty);
			jump_type = data.GetString("jump_type", string.Empty);
			jump_url = data.GetString("jump_url", string.Empty);
			lable_new = data.GetInt("lable_new", 0);
			start_time = ReadTime(data, "start_time", DateTime.MinValue);
			// A present but unparseable over_time also gets MaxValue, so the notice stays open
			// rather than closing.
			over_time = ReadTime(data, "over_time", DateTime.MaxValue);
			pop_up = data.GetBoolean("pop_up", false);
			unlock_level = data.GetInt("unlock_level", 0);
			lock_level = data.GetInt("lock_level", 0);
			version_min = data.GetString("version_min", string.Empty);
			version_max = data.GetString("version_max", string.Empty);
			lang = data.GetString("lang", string.Empty);
		}

		private static DateTime ReadTime(JSONNode data, string key, DateTime defaultValue)
		{
			// The null default makes a missing key and an empty value take the same path to
			// defaultValue.
			string text = data.GetString(key, null);
			DateTime time;
			// The invariant culture fixes the date order whatever the device locale. With
			// DateTimeStyles.None, text without an offset parses with unspecified Kind, and
			// NoticeList compares it as is against local DateTime.Now.
			if (!string.IsNullOrEmpty(text) && DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out time))
			{
				return time;
			}
			return defaultValue;
		}
	}
}
