using System.Collections.Generic;
using System.Reflection;
using Xunit;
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
    }
}
