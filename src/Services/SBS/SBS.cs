using Alsanor.Services.ConfigService;
using Alsanor.Services.Core.Storage;
using Alsanor.Services.Identity;
using Alsanor.Services.SBS;
using Alsanor.Services.SBS.Networking;

// In Alsanor.Hex4.Services, not Alsanor.Services.SBS: that name is the namespace of
// Authentication and the other backend pieces, so no class can have it, and the game calls this
// facade both as Services.SBS.X inside namespace Alsanor.Hex4 and as SBS.X.
namespace Alsanor.Hex4.Services
{
	/// <summary>
	/// The app's way into the maker's backend (SBS): Init with the game's id, then the clients
	/// for the key-value store, the configs and the identity binding. Requests go through
	/// SbsClient, where the backend's stand-in is connected.
	/// </summary>
	public static class SBS
	{
		private static readonly SbsKeyValueStore _keyValueStore = new SbsKeyValueStore();
		private static readonly SbsIdentityIntegration _identityServiceIntegration = new SbsIdentityIntegration();
		private static SbsConfigService _configService;

		public static void Init(string gameId, bool useRequestCache, string sdkVersion)
		{
			SbsClient.Init(gameId, useRequestCache, sdkVersion);
		}

		public static SbsKeyValueStore KeyValueStore
		{
			get { return _keyValueStore; }
		}

		public static IStateProvider IdentityServiceIntegration
		{
			get { return _identityServiceIntegration; }
		}

		/// <summary>
		/// The one config service; it still needs its Init.
		/// </summary>
		public static SbsConfigService GetConfigService()
		{
			if (_configService == null)
				_configService = new SbsConfigService();
			return _configService;
		}

		public static void ClearRequestCache()
		{
			SbsClient.ClearRequestCache();
		}

		public static void ClearCredentials()
		{
			Authentication.ClearCredentials();
		}
	}
}
