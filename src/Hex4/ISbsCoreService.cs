/*
 * Declares a service that exposes an auth state, takes two signals through write-only properties,
 * and offers Reset.
 */
namespace Alsanor.Hex4
{
	public interface ISbsCoreService
	{
		AuthState state { get; }
		SyncUserSignal syncUser { set; }
		FBLoginOKSignal fbLoginOKSignal { set; }

		void Reset ();
	}
}
