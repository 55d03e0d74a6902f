/*
 * Groups texturing blocks into clusters that behave like disjoint sets. Blocks reported as
 * touching end up in one list, and two existing lists are joined when a pair links them.
 */
using System.Collections.Generic;
using System.Linq;

namespace DeadlyRun.Levels.Texturing {
    public class BlockClusterer {
        private readonly List<List<TexturingBlock>> clusters = new List<List<TexturingBlock>>();
        
        /// <summary>
        /// There are four cases. If neither block is clustered, a new two-block cluster is made. If
        /// only one is clustered, the other block joins it. If they are in different clusters, B's
        /// members are moved into A and B's list is dropped. If they already share a cluster,
        /// nothing happens.
        /// </summary>
        public void AddToSameCluster(TexturingBlock blockA, TexturingBlock blockB) {
            var clusterA = FindCluster(blockA);
            var clusterB = FindCluster(blockB);

            if (clusterA == null && clusterB == null) {
                clusters.Add(new List<TexturingBlock> {blockA, blockB});
                return;
            }
            if (clusterA != null && clusterB == null) {
                clusterA.Add(blockB);
                return;
            }
            if (clusterA == null && clusterB != null) {
                clusterB.Add(blockA);
                return;
            }
            if (!ReferenceEquals(clusterA, clusterB)) {
                clusterA.AddRange(clusterB);
                clusters.Remove(clusterB);
            }
        }

        /// <summary>
        /// Only adds a one-block cluster if the block is not already in one, so calling this again
        /// for a block already placed creates no duplicate.
        /// </summary>
        public void CreateCluster(TexturingBlock block) {
            var cluster = FindCluster(block);
            if (cluster == null) {
                clusters.Add(new List<TexturingBlock> {block});
            }
        }

        /// <summary>
        /// Linear search over every cluster. It returns null when the block is in none of them.
        /// </summary>
        private List<TexturingBlock> FindCluster(TexturingBlock block) {
            return clusters.Find(cluster => cluster.Contains(block));
        }

        /// <summary>
        /// Returns the live internal list, so changes made by the caller change this clusterer too.
        /// </summary>
        public List<List<TexturingBlock>> Clusters {
            get { return clusters; }
        }
    }
}
