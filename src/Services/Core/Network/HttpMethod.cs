/*
 * Lists five HTTP verbs; GET is 0, the default value.
 */
using Alsanor.Lambda.Control.Monad;

namespace Alsanor.Services.Core.Network
{
    public enum HttpMethod
    {
        GET,
        POST,
        PUT,
        HEAD,
        DELETE
    }
}
