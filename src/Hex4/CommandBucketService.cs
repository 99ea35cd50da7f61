/*
 * Keeps a list of server commands backed by the key-value store's "Command" bucket and a local
 * JSON file. Initialize loads the file once. Sync either saves local changes or toggles a
 * pending-check flag, and then always passes the disk copy to SynchronizeWithNetwork. When the
 * store reports new data, Update calls Refresh, which rebuilds the list, writes it to disk and
 * fires onCheckNewCommands if a check is pending and commands remain incomplete. MarkAsProcessed
 * stamps a command in memory, and Save writes those stamps when Sync(true) runs.
 */
using System;
using System.Collections.Generic;
using Alsanor.Foundation.Json;
using Alsanor.Foundation.Json.Mutable;
using Alsanor.Lambda;
using Alsanor.ThreadSafe;

namespace Alsanor.Hex4
{
	public class CommandBucketService :
		KeyValueStoreService, ICommandBucketService
	{
		public const int FORMAT_VERSION = 1;

		public event Action onCheckNewCommands = () => { };

		private SbsCommandDataFactory _factory = new SbsCommandDataFactory();

		protected override string bucketName { get { return "Command"; } }
		protected override string fileName { get { return "Command.json"; } }
		protected override IMergeHandler mergeHandler { get { return new CommandBucketMergeHandler(); } }
		protected override int formatVersion { get { return FORMAT_VERSION; } }
		public int uncompletedCommandsCount { get; private set; }
		public List<SbsCommandData> commands { get; private set; }

		/// <summary>
		/// Set when a load finds incomplete commands or when a Sync call finds it clear. The next
		/// Sync or Refresh that fires onCheckNewCommands clears it, so each setting fires the event
		/// at most once.
		/// </summary>
		private bool needCheck;

		protected override void Initialize ()
		{
			base.Initialize();

			var node = LoadFromDisk();
			if (node != null)
			{
				RefreshCommandData(node);

				uncompletedCommandsCount = GetIncompleteCommands().Count;
				needCheck = uncompletedCommandsCount > 0;
			}
		}

		public void Sync(bool save = false)
		{
			// Sync(true) only saves. Otherwise consecutive calls alternate: one sets needCheck and
			// the next clears it and fires the event. For example, Sync() followed by Sync() fires
			// once, on the second call, unless a Refresh with incomplete commands cleared the flag
			// in between.
			if (save)
				Save();
			else if (needCheck)
			{
				needCheck = false;

				onCheckNewCommands();
			}
			else
				needCheck = true;

			var node = LoadFromDisk();
			SynchronizeWithNetwork(node);
		}

		private void Update()
		{
			if (state == ServiceState.NewDataAvailable)
				Refresh();
		}

		private void Refresh()
		{
			Log.Info("COMMAND BUCKET SERVICE: REFRESH COMMAND LIST");
			state = ServiceState.Idle;

			// The store's data is read under dataLock while the list is rebuilt from it.
			lock (dataLock)
				RefreshCommandData(data);

			WriteToDisk(data);

			uncompletedCommandsCount = GetIncompleteCommands().Count;

			// Notify listeners after command list is refreshed
			if (needCheck && uncompletedCommandsCount > 0)
			{
				needCheck = false;

				onCheckNewCommands();
			}
		}

		private void RefreshCommandData(JSONNode node)
		{
			if (commands == null) commands = new List<SbsCommandData>();
			commands.Clear();

			foreach (var value in node.AsCollection())
			{
				var data = _factory.CreateData(value);
				// Only entries whose success flag is false are kept, so commands recorded as
				// succeeded drop out on every rebuild while failed or pending ones stay.
				if (data != null && !data.success)
					commands.Add(data);
			}
		}

		public SbsCommandData GetCommandById(string id)
		{
			if (commands == null) return null;
			return commands.Find((SbsCommandData c) => { return c.id == id; });
		}

		public List<SbsCommandData> GetIncompleteCommands()
		{
			if (commands != null)
				return commands.FindAll((SbsCommandData c) => { return c.completed_at <= 0; });

			return new List<SbsCommandData>();
		}

		public void MarkAsProcessed(string id, bool success)
		{
			Log.Info("COMMAND BUCKET SERVICE: MARKING AS PROCESSED " + id + " " + success);
			var cmd = commands.Find((SbsCommandData c) => { return c.id == id; });
			// Setting completed_at to the current epoch time takes the command out of
			// GetIncompleteCommands before the count is recomputed.
			cmd.completed_at = Time.EpochTime();
			cmd.success = success;
			uncompletedCommandsCount = GetIncompleteCommands().Count;
		}

		private void Save()
		{
			if (commands == null) return;

			var json = JSON.Factory.CreateArray();

			foreach (var cmd in commands)
				json.Add(cmd.Serialize());

			WriteToDisk(json as JSONNode);
		}

	}
}
