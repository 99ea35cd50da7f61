using System.Collections.Generic;

namespace Alsanor.Hex4
{
    /// <summary>
    /// Adaptive colour spawning measures the board by its connections: a cluster of n gems of one
    /// colour (GemCluster) holds n - 1 of them. connectionsStart and connectionsAll keep the
    /// measure at the start of the round and the running one, for the callers that compare them
    /// with the level's acsMin and acsMax.
    /// </summary>
    public class AdaptiveColorSpawning : IAdaptiveColorSpawning
    {
        public int connectionsStart { get; set; }

        public int connectionsAll { get; set; }

        /// <summary>
        /// The connections of the biggest cluster; with useExtraConnections, the connections of all
        /// the clusters together. 0 for no clusters.
        /// </summary>
        public int GetMaxConnections(List<GemCluster> gemClusters, bool useExtraConnections = false)
        {
            int max = 0;
            int all = 0;
            if (gemClusters != null)
            {
                foreach (GemCluster cluster in gemClusters)
                {
                    int connections = cluster.indices.Count - 1;
                    if (connections <= 0)
                    {
                        continue;
                    }
                    all += connections;
                    if (connections > max)
                    {
                        max = connections;
                    }
                }
            }
            return useExtraConnections ? all : max;
        }
    }
}
