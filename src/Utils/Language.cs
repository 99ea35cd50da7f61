using UnityEngine;

namespace Alsanor.Utils
{
	/// <summary>
	/// The game's language codes for the device language. The codes are the names of the
	/// localization configs, so Japanese is "jp" (not ISO "ja") and traditional Chinese
	/// "zh_hant"; a language with no special code gets its two-letter ISO code and an unknown one
	/// "en".
	/// </summary>
	public static class Language
	{
		public static bool IsJapanese
		{
			get { return SystemLanguageISOCode(Application.systemLanguage) == "jp"; }
		}

		public static string SystemLanguageISOCode(SystemLanguage language)
		{
			// By name, so every SystemLanguage member maps without listing them all.
			switch (language.ToString())
			{
				case "Japanese": return "jp";
				case "Chinese":
				case "ChineseTraditional": return "zh_hant";
				case "ChineseSimplified": return "zh_hans";
				case "English": return "en";
				case "German": return "de";
				case "French": return "fr";
				case "Spanish": return "es";
				case "Italian": return "it";
				case "Portuguese": return "pt";
				case "Russian": return "ru";
				case "Korean": return "ko";
				case "Dutch": return "nl";
				case "Swedish": return "sv";
				case "Norwegian": return "no";
				case "Danish": return "da";
				case "Finnish": return "fi";
				case "Polish": return "pl";
				case "Turkish": return "tr";
				case "Thai": return "th";
				case "Vietnamese": return "vi";
				case "Indonesian": return "id";
				case "Arabic": return "ar";
				case "Hebrew": return "he";
				case "Greek": return "el";
				case "Czech": return "cs";
				case "Hungarian": return "hu";
				case "Ukrainian": return "uk";
				default: return "en";
			}
		}
	}
}
