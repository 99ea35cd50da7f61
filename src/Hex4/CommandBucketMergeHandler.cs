/*
 * Combines a local and a server copy of a JSON array of commands into one array and wraps the
 * serialized result as rich data. Each side is parsed on its own, and missing or unusable data
 * counts as an empty array. MergeCommandList then pairs commands by their "id" string. Each pair
 * is merged through MergeCommand, and unpaired commands from either side are kept unchanged.
 */
using Alsanor.Foundation.Json;
using Alsanor.Foundation.Json.Mutable;
using Alsanor.Services.Core.Data;

namespace Alsanor.Hex4
{
    public class CommandBucketMergeHandler : IMergeHandler
    {
        private const int RichDataType = 4;

        public ISbsData HandleMerge(ISbsData myData, ISbsData serverData)
        {
            // Falls back to an empty array both when the data fails DataIsValid and when
            // AsCollection yields null, so the merge always works on two arrays.
            JSONArray localList =
                DataIsValid(myData) ?
                    JSON.Deserialize(myData.Data).AsCollection(null)
                    : null;
            localList = localList == null ?
                JSON.Factory.CreateArray()
                : localList;

            JSONArray serverList =
                DataIsValid(serverData) ?
                    JSON.Deserialize(serverData.Data).AsCollection(null)
                    : null;
            serverList = serverList == null ?
                JSON.Factory.CreateArray()
                : serverList;

            JSONNode mergedList = MergeCommandList(localList, serverList);
            return new SbsRichData(JSON.Serialize(mergedList), RichDataType);
        }

        private static bool DataIsValid(ISbsData data)
        {
            // The literal text "null" in any letter case, such as "NULL", counts as no data.
            return data != null
                   && !string.IsNullOrEmpty(data.Data)
                   && data.Data.ToLowerInvariant() != "null";
        }

        /// <summary>
        /// Local order is kept. Each matched server command is removed from serverList, so the
        /// second loop appends only server commands with no local partner. Example: local [A, B]
        /// and server [B2, C], where B and B2 share an id, give [A, merge(B, B2), C]. Find takes
        /// the first match and that match is removed, so two local commands with the same id pair
        /// with two different server commands in turn.
        /// </summary>
        private JSONNode MergeCommandList(JSONArray localList, JSONArray serverList)
        {
            JSONArray mergedCommands = JSON.Factory.CreateArray();
            foreach (JSONNode localCommand in localList)
            {
                JSONNode serverCommand = Find(serverList, "id", localCommand.GetString("id"));
                if (serverCommand != null)
                {
                    serverList.Remove(serverCommand);
                    mergedCommands.Add(MergeCommand(localCommand, serverCommand));
                }
                else
                {
                    mergedCommands.Add(localCommand);
                }
            }

            foreach (JSONNode serverCommand in serverList)
            {
                mergedCommands.Add(serverCommand);
            }

            return mergedCommands;
        }

        private JSONNode Find(JSONArray array, string key, string value)
        {
            JSONNode result = null;
            foreach (JSONNode command in array)
            {
                if (command.GetString(key) == value)
                {
                    result = command;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Identity fields come from the server copy. "success" is true if either side reports it.
        /// "completed_at" is the larger value, with 0 for a missing one, so local 120 and server 95
        /// give 120.
        /// </summary>
        private JSONNode MergeCommand(JSONNode localCommand, JSONNode serverCommand)
        {
            Log.Info("MERGING COMMANDS " + JSON.Serialize(localCommand) + " AND " + JSON.Serialize(serverCommand));

            JSONNode command = JSON.Factory.CreateObjectAsNode();
            command.Add("id", serverCommand.GetString("id"));
            command.Add("name", serverCommand.GetString("name"));
            command.Add("args", serverCommand.GetCollection("args"));
            command.Add("created_at", serverCommand.GetString("created_at"));
            bool localSuccessInfo = localCommand.GetBoolean("success", false);
            bool serverSuccessInof = serverCommand.GetBoolean("success", false);
            command.Add("success", localSuccessInfo || serverSuccessInof);
            command.Add("completed_at", System.Math.Max(localCommand.GetInt("completed_at", 0), serverCommand.GetInt("completed_at", 0)));
            Log.Info("MERGE RESULT: " + JSON.Serialize(command));
            return command;
        }
    }
}
