/*
 * Declares two server-communication signals, one carrying an Action and a string, the other a
 * bool.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Hex4
{
    public class ServerCommunicationErrorSignal : Signal<System.Action, string>
    {
    }

    public class ServerCommunicationSignal : Signal<bool>
    {
    }
}
