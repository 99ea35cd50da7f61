/*
 * A mutable struct holding the write success flag, merged data and ETag.
 */
using Alsanor.Services.Core.Data;

namespace Alsanor.Services.KeyValueStore
{
	public struct SbsWriteResult
	{
		public bool Success;
		public ISbsData MergedSbsData;
		public string ETag;
	}
}
