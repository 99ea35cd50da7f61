using System.Collections.Generic;
using Alsanor.Foundation.Json;

namespace Alsanor.Services.ConfigService
{
	/// <summary>
	/// The configs shipped with the app, by id. config is a plain dictionary, so reading an id
	/// that the bundle lacks throws KeyNotFoundException (ConfigService then rejects the bundle).
	/// </summary>
	public class SbsBundledConfigs
	{
		public IDictionary<string, JSONNode> config { get; private set; }

		public SbsBundledConfigs(IDictionary<string, JSONNode> config)
		{
			this.config = config;
		}
	}
}
