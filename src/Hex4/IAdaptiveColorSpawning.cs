/*
 * Holds two settable connection counts and returns a maximum connection count for a list of
 * GemCluster, optionally counting extra connections.
 */
using System.Collections.Generic;

namespace Alsanor.Hex4{
    public interface IAdaptiveColorSpawning{

        int connectionsStart {
            get;
            set;
        }

        int connectionsAll {
            get;
            set;
        }

        int GetMaxConnections(List<GemCluster> gemClusters, bool useExtraConnections =false);

    }
}
