/*
 * User data store that combines the async service and key-value store contracts and adds a
 * settable RefreshUserSignal.
 */
using Alsanor.Foundation.Json;

namespace Alsanor.Hex4
{
	public interface IUserDataService : IAsyncService, IKeyValueStore
	{
		RefreshUserSignal refreshUserSignal { get; set; }
	}
}
