/*
 * A mutable struct pairing the read data with its ETag string.
 */
using Alsanor.Services.Core.Data;

namespace Alsanor.Services.KeyValueStore
{
	public struct SbsReadResult
	{
		public ISbsData Data;
		public string ETag;
	}
}
