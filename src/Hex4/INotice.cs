/*
 * Declares one notice entry that can be refreshed through IUpdateable. It holds identity, order
 * and platform values, text and picture fields, a jump target, a start and over time, level and
 * version bounds, and a language, and every member can be read and written.
 */
using System;

namespace Alsanor.Hex4
{
	public interface INotice : IUpdateable
	{
		int id {  get; set;  }
		int order { get; set; }
		int platform { get; set; }
		String type { get; set; }
		DateTime date { get; set; }

		String title { get; set; }
		String content { get; set; }

		String pic_url { get; set; }
		String pic_name { get; set; }

		String jump_type { get; set; }
		String jump_url { get; set; }

		int lable_new { get; set; }
		/// <summary>
		/// start_time and over_time are independent settable values, and nothing here requires that
		/// one comes before the other.
		/// </summary>
		DateTime start_time { get; set; }
		DateTime over_time { get; set; }
		bool pop_up { get; set; }

		int unlock_level { get; set; }
		int lock_level { get; set; }

		String version_min { get; set; }
		String version_max { get; set; }

		String lang { get; set; }
	}
}
