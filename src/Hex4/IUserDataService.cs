using Alsanor.Foundation.Json;
using Alsanor.Strange.Utils;
using Strange.Extensions.Signal.Impl;
using Alsanor.Services.Player;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Combines async service and key-value store contracts with a settable refresh signal.
	/// </summary>
	public interface IUserDataService : IAsyncService, IKeyValueStore
	{
		RefreshUserSignal refreshUserSignal { get; set; }
	}
}
