/*
 * Combines local and server ISbsData into one returned result.
 */
using Alsanor.Services.Core.Data;

namespace Alsanor.Hex4 {
    public interface IMergeHandler {
        ISbsData HandleMerge (ISbsData myData, ISbsData serverData);
    }
}
