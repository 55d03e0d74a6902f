/*
 * A level block whose collider bounds give it four outline edges. TryMerge compares it with
 * another block, removing edges the two share or trimming the parts that overlap. Texturer calls
 * TryMerge while clustering and then reads the remaining edges with GetEdges to decide where
 * outline sprites go. Because the class runs in edit mode, the edges are built in Awake and can be
 * rebuilt with Reset.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;

namespace DeadlyRun.Levels.Texturing {
    [RequireComponent (typeof(Collider2D))]
    [ExecuteInEditMode]
    public class TexturingBlock : MonoBehaviour {
        /// <summary>
        /// Every Direction key used here is filled by InitEdges, and GetEdges and HasEdges index
        /// the dictionary directly.
        /// </summary>
        private readonly IDictionary<Direction, List<Edge>> edges = new Dictionary<Direction, List<Edge>>();
        private Collider2D collider;

        public Bounds Bounds => collider.bounds;

        /// <summary>
        /// Builds a new flattened copy on every read.
        /// </summary>
        public List<Edge> Edges => edges.Values.SelectMany(list => list).ToList();

        [UsedImplicitly]
        public void Awake() {
            // The collider must be cached before InitEdges, because Bounds reads it.
            collider = GetComponent<Collider2D>();
            InitEdges();
        }

        /// <summary>
        /// Changes at most one edge pair per call and then returns. Equal edges are shared faces,
        /// so both are removed. Overlapping edges are each replaced by their uncovered parts. Edges
        /// is a copy, and the method returns right after changing the dictionaries, so no loop ever
        /// runs over a collection that has changed.
        /// </summary>
        public bool TryMerge(TexturingBlock block) {
            foreach (var firstEdge in Edges) {
                foreach (var secondEdge in block.Edges) {
                    if (firstEdge == secondEdge) {
                        edges[firstEdge.Direction].Remove(firstEdge);
                        block.edges[secondEdge.Direction].Remove(secondEdge);
                        return true;
                    }
                    if (firstEdge.OverlapsWith(secondEdge)) {
                        var first = firstEdge.XorEdge(secondEdge);
                        edges[firstEdge.Direction].Remove(firstEdge);
                        edges[firstEdge.Direction].AddRange(first);
                        var second = secondEdge.XorEdge(firstEdge);
                        block.edges[secondEdge.Direction].Remove(secondEdge);
                        block.edges[secondEdge.Direction].AddRange(second);
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Horizontal edges run from left to right and vertical ones from bottom to top. For bounds
        /// (0,0)-(2,1), Top is (0,1)-(2,1). The Texturer merge relies on these start-before-end
        /// orientations.
        /// </summary>
        private void InitEdges() {
            var min = Bounds.min;
            var max = Bounds.max;
            edges[Direction.Top] = new List<Edge> {new Edge(Direction.Top, new Vector3(min.x, max.y), new Vector3(max.x, max.y))};

            edges[Direction.Bottom] = new List<Edge> {new Edge(Direction.Bottom, new Vector3(min.x, min.y), new Vector3(max.x, min.y))};

            edges[Direction.Left] = new List<Edge> {new Edge(Direction.Left, new Vector3(min.x, min.y), new Vector3(min.x, max.y))};

            edges[Direction.Right] = new List<Edge> {new Edge(Direction.Right, new Vector3(max.x, min.y), new Vector3(max.x, max.y))};
        }

        /// <summary>
        /// Discards all trimming done by earlier TryMerge calls and returns the block to its four
        /// full sides.
        /// </summary>
        public void Reset() {
            InitEdges();
        }

        public bool HasEdges(Direction direction) {
            return edges[direction].Any();
        }

        public List<Edge> GetEdges(Direction direction) {
            return edges[direction];
        }

        /// <summary>
        /// Draws the edges that remain in yellow, which shows which faces are left for texturing.
        /// </summary>
        public void OnDrawGizmos() {
            Gizmos.color = Color.yellow;
            foreach (var edge in edges.Values.SelectMany(list => list)) {
                Gizmos.DrawLine(edge.Start, edge.End);
            }
        }
    }
}
