using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>Each test starts from an empty engine; the frames come from Engine.Frame.</summary>
    public abstract class EngineTest
    {
        protected EngineTest()
        {
            Engine.Reset();
            Engine.frameTime = 1f / 30f;
        }

        protected static void Run(float seconds) { Engine.Run(seconds); }
    }
}
