namespace Alsanor.Services.KeyValueStore
{
	/// <summary>
	/// One merge of local and server data, handed to an SbsMergeOperationHandler. The code names
	/// no member of it; SbsKeyValueStore merges through SbsMergeHandler.
	/// </summary>
	public class SbsMergeOperation
	{
	}
}
