/*
 * Declares an async key-value service of SbsCommandData commands. It reports incomplete commands
 * and their count, finds one by string id, and marks commands processed with a success flag. It
 * raises onCheckNewCommands and syncs, optionally saving.
 */
using System.Collections.Generic;
using System;
using Alsanor.Foundation.Json;

namespace Alsanor.Hex4
{
	public interface ICommandBucketService : IAsyncService, IKeyValueStore
	{
		event Action onCheckNewCommands;
		int uncompletedCommandsCount { get; }
		List<SbsCommandData> GetIncompleteCommands();
		SbsCommandData GetCommandById(string id);
		void MarkAsProcessed(string id, bool success);
		void Sync(bool save = false);
	}
}
