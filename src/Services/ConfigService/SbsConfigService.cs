using System.Collections.Generic;
using Alsanor.Foundation.Json;
using Alsanor.Services.ConfigService.ABTesting;
using Alsanor.Services.SBS.Networking;
using Alsanor.ThreadSafe;
using Promises;

namespace Alsanor.Services.ConfigService
{
	/// <summary>
	/// The backend's config service as the app sees it: Init sets it up with the environment's
	/// key and gives the A/B test groups, GetConfig reads the current set (fetched or cached),
	/// FetchAsync asks the backend for a newer set. _configLoader (null before Init) also reads
	/// the bundled set.
	/// </summary>
	public class SbsConfigService
	{
		public SbsConfigLoader _configLoader;

		public ISbsABTesting Init(string publicKey)
		{
			_configLoader = new SbsConfigLoader(Unity3D.Paths.PersistentDataPath, publicKey);
			return new SbsABTesting(_configLoader);
		}

		/// <summary>
		/// Null when the id is not in the current set (or before Init).
		/// </summary>
		public JSONNode GetConfig(string id)
		{
			return _configLoader == null ? null : _configLoader.GetConfig(id);
		}

		public void ClearConfigsCache()
		{
			if (_configLoader != null)
				_configLoader.ClearCache();
		}

		/// <summary>
		/// Fetches the whole set; ids is the caller's wish list and null means all (the backend
		/// always answers the whole set). Fails when the backend cannot be asked.
		/// </summary>
		public Promise<SbsConfigLoader.FetchResult> FetchAsync(IList<string> ids)
		{
			return SbsClient.RunAsync(() => {
				if (_configLoader == null)
					throw new SbsException("SbsConfigService.FetchAsync before Init");
				return _configLoader.Fetch();
			});
		}
	}
}
