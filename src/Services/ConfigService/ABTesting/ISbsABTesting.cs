/*
 * A read-only contract exposing tracking data and A/B test groups as strings.
 */
namespace Alsanor.Services.ConfigService.ABTesting
{
    public interface ISbsABTesting
    {
        string trackingData { get; }

        string abTestGroups { get; }
    }
}
