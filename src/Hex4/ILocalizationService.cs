/*
 * Sets the language by ISO code and returns text for a key with params values. A LocalizationKey
 * overload also takes an amount.
 */
namespace Alsanor.Hex4
{

	public interface ILocalizationService
	{
		void SetLanguage(string languageIsoCode);
		string GetText(string key, params object[] values);
		string GetText(LocalizationService.LocalizationKey key, int amount, params object[] values);
		void SetDataFromConfig(string dic);
	}
}
