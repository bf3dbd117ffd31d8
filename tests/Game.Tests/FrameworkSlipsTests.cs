using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;
using com.branevia.math;
using com.branevia.motion.tween;
using com.branevia.motion.tween.transition;

namespace Game.Tests
{
    /// <summary>The rules of the framework's mended slips (GAPS.md F1 to F8).</summary>
    public class FrameworkSlipsTests : EngineTest
    {
        public static IEnumerable<object[]> Easings()
        {
            foreach (System.Type t in new[] { typeof(Penner), typeof(LinearEase), typeof(QuadraticEase), typeof(CubicEase), typeof(QuarticEase), typeof(QuinticEase) })
                foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.Static))
                    yield return new object[] { t.Name + "." + f.Name, f.GetValue(null) };
        }

        [Theory]
        [MemberData(nameof(Easings))]
        public void EveryEasingGoesFromZeroToOne(string name, TransitionHandler ease)
        {
            Assert.Equal(0f, ease(0f), 4);
            Assert.Equal(1f, ease(1f), 4);
        }

        [Theory]
        [InlineData(-3f, 4f, 25f)]
        [InlineData(5f, 2f, 4f)]
        [InlineData(13f, 4f, 25f)]
        public void SquaredSegmentDistanceIsTheDistanceSquared(float x, float y, float expected)
        {
            Assert.Equal(expected, XMath.PointSegmentDistanceSqr(new Vector3(x, y, 0), Vector3.zero, new Vector3(10, 0, 0)), 3);
        }

        [Fact]
        public void GenericRandomGivesItsOwnType()
        {
            Assert.InRange(XMath<double>.random, 0.0, 1.0);
            Assert.InRange(XMath<uint>.RandomRange(2u, 5u), 2u, 5u);
            Assert.Equal(XColor.red, XMath<XColor>.RandomRange(XColor.red, XColor.red));
        }
    }
}
