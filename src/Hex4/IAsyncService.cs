/*
 * Gives a service a readable and writable ServiceState.
 */
namespace Alsanor.Hex4{
    public interface IAsyncService {
        ServiceState state { get; set; }
    }
}
