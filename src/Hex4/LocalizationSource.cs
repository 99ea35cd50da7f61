/*
 * Stores the serialized JSON text for each language key and returns it by language, falling back
 * to the "en" entry.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Alsanor.Foundation.Json;
using UnityEngine;


namespace Alsanor.Hex4 {
    public class LocalizationSource : ILocalizationSource
    {
        private Dictionary<string, string> _source = new Dictionary<string, string>();

        public Dictionary<string,string> source {
            get {
                return _source;
            }
        }

        public LocalizationSource ()
        {
        }

        public void Update (string key, JSONNode data)
        {
            // Overwrites any text stored earlier under the same key.
            source [key] = data.ToString ();
        }
        public string GetSourceByLang(string lang)
        {
            if (source.ContainsKey (lang)) {
                return source[lang];
            }
            // If "en" was never stored either, the Dictionary indexer throws KeyNotFoundException.
            return source["en"];
        }
    }
}
