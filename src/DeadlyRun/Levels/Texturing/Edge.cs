/*
 * Models a 2D segment of a block's outline, with a face direction and an adjustable x/y offset. It
 * provides the geometry that block merging needs: testing whether edges are collinear and overlap,
 * splitting an edge at points, removing the part covered by another edge, and chaining edges whose
 * ends meet. Equality compares endpoints with a tolerance, so the identical faces of two
 * neighbouring blocks compare equal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DeadlyRun.Levels.Texturing {
    public class Edge : IEquatable<Edge> {
        /// <summary>
        /// These are the raw endpoints. The public Start and End add the offsets to them, and
        /// equality, hashing, MergeableWith and ToString read these raw values instead.
        /// </summary>
        private Vector3 start;
        private Vector3 end;

        public float YOffset {
            get;
            set;
        }

        public float XOffset {
            get;
            set;
        }

        public Direction Direction {
            get;
            private set;
        }

        /// <summary>
        /// Builds a new vector from x and y only, so z is always 0 here whatever z the constructor
        /// was given.
        /// </summary>
        public Vector3 Start => new Vector3(start.x + XOffset, start.y + YOffset);

        public Vector3 End => new Vector3(end.x + XOffset, end.y + YOffset);

        public Vector3 Center => Start + (End - Start) / 2;

        public float Size => (End - Start).magnitude;

        /// <summary>
        /// Returns two edges that meet at the point if it lies strictly inside, and otherwise a
        /// list holding this same instance. The new edges have zero offsets and hold the
        /// offset-applied coordinates.
        /// </summary>
        public List<Edge> TrySplit(Vector3 point) {
            if (PointIsInSegment(point)) {
                return new List<Edge> {new Edge(Direction, Start, point), new Edge(Direction, point, End)};
            }
            return new List<Edge> {this};
        }

        /// <summary>
        /// Edges must be collinear, and one endpoint must lie strictly inside the other edge. Two
        /// identical edges, or edges that only touch at an endpoint, therefore do not overlap.
        /// </summary>
        public bool OverlapsWith(Edge other) {
            if (!LiesOnTheSameLine(other)) {
                return false;
            }
            return PointIsInSegment(other.Start) || PointIsInSegment(other.End) ||
                   other.PointIsInSegment(Start) || other.PointIsInSegment(End);
        }

        /// <summary>
        /// Endpoints are excluded on purpose. A point is inside when its distances to both ends add
        /// up to the length. For (0,0)-(4,0) and the point (1,0), 3+1=4 gives true. For (1,1),
        /// about 3.16+1.41=4.57 gives false.
        /// </summary>
        private bool PointIsInSegment(Vector3 point) {
            if (point == Start || point == End) {
                return false;
            }
            return Math.Abs((End - point).magnitude + (Start - point).magnitude - Size) < 0.0001f;
        }

        /// <summary>
        /// Returns the parts of this edge not covered by the other edge. For (0,0)-(4,0) against
        /// (1,0)-(3,0), the edge is split at 1 and then at 3 into 0-1, 1-3 and 3-4. The centre
        /// (2,0) of 1-3 lies inside the other edge, so only 0-1 and 3-4 remain.
        /// </summary>
        public List<Edge> XorEdge(Edge other) {
            var result = TrySplit(other.Start).SelectMany(edge => edge.TrySplit(other.End)).ToList();
            // Walks backwards so that RemoveAt does not shift entries that are still to be
            // checked.
            for (int i = result.Count - 1; i >= 0; --i) {
                if (other.PointIsInSegment(result[i].Center)) {
                    result.RemoveAt(i);
                }
            }
            return result;
        }

        public bool LiesOnTheSameLine(Edge edge) {
            return PointOntheLine(edge.Start.x, edge.Start.y) && PointOntheLine(edge.End.x, edge.End.y);
        }

        private bool PointOntheLine(float x, float y) {
            // This is the 2D cross product of (point - Start) and (End - Start), which is zero
            // when the point is collinear. The value scales with the edge's length, so the 0.01
            // tolerance allows less sideways offset on longer edges.
            var delta = (x - Start.x) * (End.y - Start.y) - (y - Start.y) * (End.x - Start.x);
            return Math.Abs(delta) < 0.01f;
        }

        /// <summary>
        /// Compares this edge's raw end with the other edge's raw start, using a tolerance argument
        /// of 1. Texturer relies on this to chain sorted edges.
        /// </summary>
        public bool MergeableWith(Edge edge) {
            return end.AlmostEquals(edge.start, 1);
        }

        /// <summary>
        /// Keeps this edge's direction and raw start and takes the other edge's offset-applied End.
        /// The result has zero offsets.
        /// </summary>
        public Edge Merge(Edge edge) {
            return new Edge(Direction, start, edge.End);
        }

        public Edge(Direction direction, Vector3 start, Vector3 end) {
            Direction = direction;
            this.start = start;
            this.end = end;
        }

        #region eqauls and hascode

        /// <summary>
        /// Ignores Direction and the offsets. A Top edge and a Bottom edge with the same
        /// coordinates count as equal, which is what TryMerge uses to find shared faces.
        /// </summary>
        public bool Equals(Edge other) {
            return start.AlmostEquals(other.start, 0.1f) && end.AlmostEquals(other.end, 0.1f);
        }

        public override bool Equals(object obj) {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((Edge) obj);
        }

        public override int GetHashCode() {
            unchecked {
                return (start.GetHashCode() * 397) ^ end.GetHashCode();
            }
        }

        public static bool operator ==(Edge left, Edge right) {
            return Equals(left, right);
        }

        public static bool operator !=(Edge left, Edge right) {
            return !Equals(left, right);
        }

        public override string ToString() {
            return string.Format("Start: {0}, End: {1}", start, end);
        }

        #endregion
    }
}
