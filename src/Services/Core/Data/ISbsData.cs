/*
 * A contract for a mutable pair of a string payload and an integer format version.
 */
namespace Alsanor.Services.Core.Data
{
    public interface ISbsData
    {
        string Data { get; set; }
        int FormatVersion { get; set; }
    }
}
