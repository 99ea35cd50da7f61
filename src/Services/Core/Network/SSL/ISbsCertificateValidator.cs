/*
 * A single check returning a bool verdict on an X509Certificate.
 */
using System.Security.Cryptography.X509Certificates;

namespace Alsanor.Services.Core.Network.SSL
{
    public interface ISbsCertificateValidator
    {
        bool IsCertificateValid(X509Certificate certificate);
    }
}
