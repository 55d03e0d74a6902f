/*
 * Builds the visual dressing for level blocks. It first groups blocks whose outlines touch into
 * clusters, trimming the shared edges as it goes. Each cluster then gets a GameObject tree, with
 * the blocks moved under it, and tiled UI Images: one ground image per block and one image per
 * merged outer edge in each of the four directions. Sizes are converted to pixels at 200 per world
 * unit and scaled back, so sprites tile at that density. CleanTextures undoes the tree by moving
 * blocks aside and destroying every Cluster object.
 */
using System.Collections.Generic;
using System.Linq;
using DeadlyRun.Tools;
using UnityEngine;
using UnityEngine.UI;

namespace DeadlyRun.Levels.Texturing {
    public class Texturer {
        private PlatformTextures textures;
        private GameObject root;

        public Texturer(PlatformTextures textures, GameObject root) {
            this.textures = textures;
            this.root = root;
        }

        /// <summary>
        /// The list passed in is consumed: Clusterize empties it.
        /// </summary>
        public void Texture(List<TexturingBlock> items) {
            var clusterizer = Clusterize(items);
            var clustersRoot = root.AddOrReplaceChild("Clusters", false);
            foreach (var cluster in clusterizer.Clusters) {
                var clusterRoot = clustersRoot.AddEmptyChild("Cluster", false);
                var textureRoot = clusterRoot.AddEmptyChild("Textures", false);
                var platforms = clusterRoot.AddEmptyChild("Platforms", false);
                // The parent is set again here, and the last argument false keeps the local
                // transform as it is.
                platforms.transform.SetParent(clusterRoot.transform, false);
                // The cluster root is placed at its first block, and every cluster holds at least
                // one block.
                clusterRoot.transform.position = cluster[0].transform.position;
                foreach (var block in cluster) {
                    // SetParent without a second argument keeps each block's world position, so
                    // blocks stay where they are in the scene.
                    block.transform.SetParent(platforms.transform);
                }
                TextureCluster(cluster, textureRoot);
            }
        }

        /// <summary>
        /// Takes blocks from the front of the list one at a time. Each block is compared once with
        /// every block still left, so each pair is tried once. TryMerge also removes or trims the
        /// shared edges on both blocks, which changes what the later texturing passes draw.
        /// </summary>
        public BlockClusterer Clusterize(List<TexturingBlock> items) {
            var clusterer = new BlockClusterer();
            while (items.Any()) {
                var block = items[0];
                items.RemoveAt(0);
                clusterer.CreateCluster(block);
                foreach (TexturingBlock secondBlock in items) {
                    // A true result means the two outlines touched, so both blocks are put in one
                    // cluster.
                    if(block.TryMerge(secondBlock))
                        clusterer.AddToSameCluster(block, secondBlock);
                }
            }
            return clusterer;
        }

        /// <summary>
        /// Blocks are moved under a Temp child first, because they sit inside Cluster objects and
        /// would otherwise be destroyed with them.
        /// </summary>
        public void CleanTextures() {
            var root = this.root.AddOrReplaceChild("Temp", true);
            var blocks = Object.FindObjectsOfType<TexturingBlock>();
            foreach (var block in blocks) {
                block.transform.SetParent(root.transform);
            }
            // GameObject.Find returns one match at a time, so the loop looks again after each
            // destroy until no object named Cluster is left.
            GameObject cluster = GameObject.Find("Cluster");
            while (cluster != null) {
                Object.DestroyImmediate(cluster);
                cluster = GameObject.Find("Cluster");
            }
        }

        /// <summary>
        /// Draws the ground per block, then merges each direction's remaining edges into runs and
        /// places one tiled image per run. Edges removed by TryMerge are skipped, so no image is
        /// drawn on faces shared between blocks.
        /// </summary>
        public void TextureCluster(List<TexturingBlock> blocks, GameObject parent) {
            var grounds = parent.AddEmptyChild("Grounds", true);
            var lefts = parent.AddEmptyChild("Lefts", true);
            var rights = parent.AddEmptyChild("Rights", true);
            var bottoms = parent.AddEmptyChild("Bottoms", true);
            var tops = parent.AddEmptyChild("Tops", true);
            
            foreach (var block in blocks) {
                // lossyScale turns into a Vector2 here, so the ground's width and height come from
                // the block's world scale.
                InsertSprite("Ground", textures.Ground, grounds, block.Bounds.center, block.transform.lossyScale);
            }
            var topMerged = HorizontalMerge(blocks, Direction.Top);
            foreach (var edge in topMerged) {
                var center = edge.Center;
                // Moves the top sprite 0.1 units below the edge line.
                center.y -= 0.1f;
                // The height argument is 0, so the sprite keeps its native height. The width is
                // the edge length, plus 90 pixels before the 1/200 scale is applied.
                InsertSprite("Top", textures.Platos.RandomElement(), tops, center, edge.Size, 0, 90);
            }
            foreach (var edge in HorizontalMerge(blocks, Direction.Bottom)) {
                InsertSprite("Bottom", textures.Bottom, bottoms, edge.Center, edge.Size, 0, 60);
            }
            foreach (var edge in VerticalMerge(blocks, Direction.Left)) {
                var center = edge.Center;
                InsertSprite("Left", textures.Left, lefts, center, 0, edge.Size);
            }
            foreach (var edge in VerticalMerge(blocks, Direction.Right)) {
                var center = edge.Center;
                InsertSprite("Right", textures.Right, rights, center, 0, edge.Size);
            }
        }

        private void InsertSprite(string name, Sprite sprite, GameObject root, Vector3 position, Vector2 scale, float additionalWidth = 0) {
            InsertSprite(name, sprite, root, position, scale.x, scale.y, additionalWidth);
        }

        /// <summary>
        /// A width or height of 0 keeps the sprite's native size on that axis. Otherwise the size
        /// becomes world units × 200 pixels, plus additionalWidth on x. Example: an edge of size 3
        /// with additionalWidth 90 gives 690 px, which is 3.45 units after the scale below.
        /// </summary>
        private void InsertSprite(string name, Sprite sprite, GameObject root, Vector3 position, float width = 0, float height = 0, float additionalWidth = 0)
        {
            var go = new GameObject(name);
            var image = go.AddComponent<Image>();
            image.sprite = sprite;
            image.transform.SetParent(root.transform, false);
            image.gameObject.transform.Translate(position);
            image.SetNativeSize();
            var rect = image.GetComponent<RectTransform>();
            var size = rect.sizeDelta;
            rect.sizeDelta = new Vector2(width.Equals(0) ? size.x : width * 200 + additionalWidth,
                                         height.Equals(0) ? size.y : height * 200);
            image.type = Image.Type.Tiled;
            var localScale = image.transform.localScale;
            // Dividing the scale by 200 maps 200 pixels back to one world unit, which matches the
            // ×200 applied above.
            image.transform.localScale = new Vector3(localScale.x / 200, localScale.y / 200, localScale.z / 200);
        }

        private List<Edge> HorizontalMerge(List<TexturingBlock> blocks, Direction direction) {
            var edges = blocks.Where(block => block.HasEdges(direction)).SelectMany(block => block.GetEdges(direction)).ToList();
            // Sorting by y and then x puts the edges of one horizontal line next to each other,
            // from left to right, so that MergeEdges can chain them.
            var sorted = edges.OrderBy(edge => edge.Start.y).ThenBy(edge => edge.Start.x).ToList();
            return MergeEdges(sorted);
        }

        private List<Edge> VerticalMerge(List<TexturingBlock> blocks, Direction direction) {
            var edges = blocks.Where(block => block.HasEdges(direction)).SelectMany(block => block.GetEdges(direction)).ToList();
            // Vertical edges are grouped by x and then ordered bottom to top.
            var sorted = edges.OrderBy(edge => edge.Start.x).ThenBy(edge => edge.Start.y).ToList();
            return MergeEdges(sorted);
        }

        /// <summary>
        /// Consumes the sorted list. Each run keeps absorbing the next edge while its end meets
        /// that edge's start. For example, 0→1 and 1→2 become a single edge from 0 to 2.
        /// </summary>
        private static List<Edge> MergeEdges(List<Edge> sortedEdges) {
            var result = new List<Edge>();
            while (sortedEdges.Any()) {
                var single = sortedEdges[0];
                sortedEdges.RemoveAt(0);
                // Only the edge right after the run is checked, so the result depends on the sort
                // order above.
                while (sortedEdges.Any() && single.MergeableWith(sortedEdges[0])) {
                    var merging = sortedEdges[0];
                    sortedEdges.RemoveAt(0);
                    single = single.Merge(merging);
                }
                result.Add(single);
            }
            return result;
        }
    }
}
