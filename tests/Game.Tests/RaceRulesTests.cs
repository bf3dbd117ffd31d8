using UnityEngine;
using Xunit;
using com.branevia.math.spline;

namespace Game.Tests
{
    /// <summary>The rule live places rest on: how far round the track a car is.</summary>
    public class RaceRulesTests : EngineTest
    {
        /// <summary>A closed square path, 10 a side, 40 round.</summary>
        static Spline<Vector3> Square()
        {
            Spline<Vector3> s = new Spline<Vector3>(4);
            foreach (Vector3 p in new[] { new Vector3(0, 0, 0), new Vector3(10, 0, 0), new Vector3(10, 0, 10), new Vector3(0, 0, 10) }) s.AddPoint(p);
            return s;
        }

        [Fact]
        public void TrackProgressIsTheShareOfTheWayRoundOnEverySide()
        {
            Spline<Vector3> s = Square();
            Assert.Equal(40f, s.lenght, 3);
            // Each point just off a side, searched from that side's first point.
            Vector3[] at = { new Vector3(5, 0, 1), new Vector3(9, 0, 5), new Vector3(5, 0, 9), new Vector3(1, 0, 5) };
            float[] share = { 0.125f, 0.375f, 0.625f, 0.875f };
            for (int side = 0; side < 4; side++)
            {
                Assert.Equal(share[side], s.ProjectionRatio(at[side], side), 3);
                Assert.Equal(share[side], s.ProjectionRatio(at[side]), 3);
            }
            Assert.Equal(new Vector3(0, 0, 5), s.projectedPoint);
            // On the start point itself, searched from far and near.
            Assert.Equal(0f, s.ProjectionRatio(Vector3.zero), 3);
            Assert.Equal(0f, s.ProjectionRatio(Vector3.zero, 2), 3);
        }

        [Fact]
        public void PathPointsWrapRoundTheLoop()
        {
            global::Path.points = new Transform[10];
            for (int i = 0; i < 10; i++) global::Path.points[i] = new GameObject("point" + i).transform;
            Assert.Same(global::Path.points[0], global::Path.ByID(10));
            Assert.Same(global::Path.points[1], global::Path.ByID(11));
            Assert.Same(global::Path.points[9], global::Path.ByID(9));
        }
    }
}
