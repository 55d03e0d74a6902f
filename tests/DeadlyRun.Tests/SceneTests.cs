using System;
using System.Collections.Generic;
using System.Linq;
using Base.Physics;
using DeadlyRun.Levels;
using DeadlyRun.Levels.Texturing;
using UnityEngine;
using Xunit;

namespace DeadlyRun.Tests
{
    /// <summary>
    /// Issue 17: the level texturer, the camera follow and the version reader.
    /// </summary>
    public class SceneTests : EngineTest
    {
        [Fact]
        public void TexturerClustersTouchingBlocksAndKeepsTheirOuterEdges()
        {
            // An L (a 2x1 block with a 1x1 block on its left half) and two separate blocks.
            var lower = Block(0, 0, 2, 1);
            var upper = Block(0, 1, 1, 1);
            var first = Block(5, 0, 1, 1);
            var second = Block(8, 0, 1, 1);
            var root = new GameObject("Level");
            var textures = root.AddComponent<PlatformTextures>();
            textures.Platos.Add(new Sprite());

            new Texturer(textures, root).Texture(new List<TexturingBlock> { lower, upper, first, second });

            var clusters = root.transform.Find("Clusters").Cast<Transform>().ToList();
            Assert.Equal(new[] { "0,0 0,1", "5,0", "8,0" }, clusters.Select(cluster =>
                string.Join(" ", cluster.Find("Platforms").Cast<Transform>().Select(block => block.name))));

            // The L's outline: the part where the upper block stands on the lower one is gone.
            Assert.Equal(new[]
            {
                Edge(1, 1, 2, 1), Edge(0, 0, 2, 0), Edge(0, 0, 0, 1), Edge(2, 0, 2, 1),
                Edge(0, 2, 1, 2), Edge(0, 1, 0, 2), Edge(1, 1, 1, 2),
            }, lower.Edges.Concat(upper.Edges));
            Assert.Equal(4, first.Edges.Count);
            Assert.Equal(4, second.Edges.Count);
            // The two left edges of the L make one left piece, two units high.
            var left = (RectTransform)Assert.Single(clusters[0].Find("Textures/Lefts").Cast<Transform>());
            Assert.Equal(2 * 200f, left.sizeDelta.y);
        }

        [Fact]
        public void TheCameraFollowCatchesUpWithItsTargetAtItsClampSpeed()
        {
            var cameraObject = new GameObject("Camera");
            cameraObject.transform.position = new Vector3(0, 0, -10);
            var camera = cameraObject.AddComponent<Camera>();
            var follow = cameraObject.AddComponent<CameraSmoothFollow2D>();
            follow.CameraWindow = new Rect(0.4f, 0.3f, 0.2f, 0.4f);
            follow.LevelDescr = new GameObject("Level").AddComponent<LevelDescriptor>();
            follow.LevelDescr.LevelFloor.transform.position = new Vector3(0, -100);
            var target = new Target { position = new Vector3(3, 0) };
            follow.Target = target;
            EngineHost.RunFrames(1);
            // The start snaps the target to the middle of the camera window.
            Assert.Equal(Screen.width / 2f, camera.WorldToScreenPoint(target.position).x, 2);

            target.position = new Vector3(13, 0);
            EngineHost.RunFrames(1);
            // 10 units behind: at most ClampSpeed (15) * (1 + 10 * 10 / 100) units a second.
            Assert.Equal(3 + 15 * 2 * Time.deltaTime, cameraObject.transform.position.x, 3);

            EngineHost.RunFrames(200);
            Assert.Equal(13f, cameraObject.transform.position.x, 2);
        }

        [Fact]
        public void VersionReaderReadsTheBuildDateFromTheVersionFile()
        {
            VersionReader.LoadVersion();

            Assert.Equal(new DateTime(2026, 12, 14), VersionReader.CurrentVersionDateTime);
            Assert.DoesNotContain(EngineHost.Log, line => line.StartsWith("Exception"));
        }

        private static TexturingBlock Block(float x, float y, float width, float height)
        {
            // A unit collider scaled to the block's size, named after its lower left corner.
            var block = new GameObject($"{x},{y}");
            block.transform.position = new Vector3(x + width / 2, y + height / 2);
            block.transform.localScale = new Vector3(width, height, 1);
            block.AddComponent<BoxCollider2D>();
            return block.AddComponent<TexturingBlock>();
        }

        private static Edge Edge(float x1, float y1, float x2, float y2) =>
            new Edge(Direction.Top, new Vector3(x1, y1), new Vector3(x2, y2));

        private class Target : ICameraTarget
        {
            public Vector3 position { get; set; }

            public float AvHorizontalSpeed { get; set; }

            public bool OnFloor { get; set; }
        }
    }
}
