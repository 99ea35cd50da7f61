namespace Alsanor.Tracking.Parameters
{
	/// <summary>
	/// The device language as tracking reports it: the same codes as Alsanor.Utils.Language
	/// ("en", "jp", "zh_hant" ...).
	/// </summary>
	public static class Language
	{
		public static string SystemLanguageISOCode()
		{
			return global::Alsanor.Utils.Language.SystemLanguageISOCode(UnityEngine.Application.systemLanguage);
		}
	}
}
