/*
 * Builds SbsCommandData from JSON, and the factory only ever creates the base type. The file also
 * defines abstract variants that read the first element of args as a float or an int. Each
 * variant's Update runs the base parse and then reads args again. When args is missing or empty,
 * it logs the whole node and leaves argument at its previous value.
 */
using Alsanor.Foundation.Json;
using Alsanor.Foundation.Json.Mutable;
using System.Collections.Generic;

namespace Alsanor.Hex4
{
	public class SbsCommandDataFactory
	{
		public SbsCommandData CreateData(JSONNode node)
		{
			var data = new SbsCommandData();
			data.Update(node);

			return data;
		}
	}

	public abstract class SbsCommandFloatData : SbsCommandData
	{
		public float argument { get; private set; }

		public override void Update(JSONNode node)
		{
			base.Update(node);

			var args = node.GetCollection(ARGUMENTS_KEY);
			if (args != null && args.Count > 0)
				argument = args[0].AsFloat();
			else
				Log.Error("SBS COMMAND FLOAT DATA : FAILED TO PARSE ARGUMENTS " + JSON.Serialize(node, false, 1, ' '));
		}

		public override JSONNode Serialize()
		{
			var node = base.Serialize();
			node.Add(ARGUMENTS_KEY, new List<float>() {argument});
			return node;
		}
	}

	public abstract class SbsCommandIntData : SbsCommandData
	{
		public int argument { get; private set; }

		public override void Update(JSONNode node)
		{
			base.Update(node);

			var args = node.GetCollection(ARGUMENTS_KEY);
			if (args != null && args.Count > 0)
				argument = args[0].AsInt();
			else
				Log.Error("SBS COMMAND INT DATA : FAILED TO PARSE ARGUMENTS " + JSON.Serialize(node, false, 1, ' '));
		}

		public override JSONNode Serialize()
		{
			var node = base.Serialize();
			node.Add(ARGUMENTS_KEY, new List<int>() {argument});
			return node;
		}
	}

}
