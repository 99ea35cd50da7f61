using System.Collections.Generic;
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Adaptive colour spawning (AdjustColorSpawningPercentagesSignal, before a refill): on a
	/// level with an acsMin or acsMax, the board's connections (IAdaptiveColorSpawning: those of
	/// its biggest cluster of one colour, FindGemClusters) are held against that range. Above
	/// acsMax the colour of the biggest cluster spawns at half its weight, below acsMin at twice
	/// its weight, and inside the range the level's own weights hold again. The round spawns
	/// with the result; the measure is kept as connectionsAll (and as connectionsStart the first
	/// time).
	/// </summary>
	public class AdjustColorSpawningPercentages : Command
	{
		[Inject]
		public ILevel level { get; set; }

		[Inject]
		public IRound round { get; set; }

		[Inject]
		public IColors colors { get; set; }

		[Inject]
		public IAdaptiveColorSpawning adaptiveColorSpawning { get; set; }

		[Inject]
		public FindGemClustersSignal findGemClusters { get; set; }

		public override void Execute()
		{
			if (level.acsMin <= 0 && level.acsMax <= 0)
			{
				return;
			}
			var clusters = new List<GemCluster>();
			findGemClusters.Dispatch(clusters);
			int connections = adaptiveColorSpawning.GetMaxConnections(clusters);
			if (adaptiveColorSpawning.connectionsAll == 0 && adaptiveColorSpawning.connectionsStart == 0)
			{
				adaptiveColorSpawning.connectionsStart = connections;
			}
			adaptiveColorSpawning.connectionsAll = connections;

			Dictionary<ColorId, int> percentages = InitRound.BasePercentages(level, colors);
			GemCluster biggest = null;
			foreach (GemCluster cluster in clusters)
			{
				if (biggest == null || cluster.indices.Count > biggest.indices.Count)
				{
					biggest = cluster;
				}
			}
			if (biggest != null && percentages.ContainsKey(biggest.color))
			{
				int weight = percentages[biggest.color];
				if (level.acsMax > 0 && connections > level.acsMax)
				{
					percentages[biggest.color] = System.Math.Max(1, weight / 2);
				}
				else if (level.acsMin > 0 && connections < level.acsMin)
				{
					percentages[biggest.color] = weight * 2;
				}
			}
			round.colorSpawnPercentages = percentages;
		}
	}
}
