/*
 * Localization stub. Both GetText overloads return an empty string whatever key or values they
 * get, and SetLanguage and SetDataFromConfig ignore their input.
 */
namespace Alsanor.Hex4
{
    public class HeadlessLocalizationService : ILocalizationService
    {
        public void SetLanguage(string languageIsoCode)
        {
        }

        public string GetText(string key, params object[] values)
        {
            return string.Empty;
        }
        
        public string GetText(LocalizationService.LocalizationKey key, int amount, params object[] values)
        {
            return string.Empty;
        }

        public void SetDataFromConfig(string dic)
        {
        }
    }
}
