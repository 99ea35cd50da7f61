/*
 * Declares an async config service that holds JSONNode configs by string key. It loads bundled
 * configs, fetches configs, and flags pending or enforced updates.
 */
using System.Collections.Generic;
using Alsanor.Lambda;


namespace Alsanor.Hex4
{
	public interface IConfigService : IAsyncService
	{
		bool updatePending { get; set;}
		bool enforceUpdate{ get; }
		IDictionary<string, Alsanor.Foundation.Json.JSONNode > configs{ get;}

		void LoadBundleConfig();
		void FetchConfigs();
	}
}
