/*
 * String source dictionary, updated per key from JSON and readable per language.
 */
using System.Collections.Generic;
using Alsanor.Foundation.Json;

namespace Alsanor.Hex4
{
	public interface ILocalizationSource
	{

		Dictionary<string, string> source {get;}
		void Update(string key, JSONNode data);

		string GetSourceByLang(string lang);
	}
}
