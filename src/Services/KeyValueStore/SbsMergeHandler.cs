/*
 * Merges local and server ISbsData, returning a single ISbsData.
 */
using Alsanor.Services.Core.Data;

namespace Alsanor.Services.KeyValueStore
{
    public delegate ISbsData SbsMergeHandler(ISbsData myData, ISbsData serverData);
}
