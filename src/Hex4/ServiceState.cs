/*
 * Lists three service states; Idle is 0 and therefore the default.
 */
namespace Alsanor.Hex4
{
    public enum ServiceState
    {
        Idle,
        WaitingForServer,
        NewDataAvailable
    }
}
