using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>Each test starts from an empty engine; the frames come from Engine.Frame. A script
    /// that throws fails the test.</summary>
    public abstract class EngineTest : System.IDisposable
    {
        protected EngineTest()
        {
            Engine.Reset();
            Engine.frameTime = 1f / 30f;
        }

        public virtual void Dispose() { Assert.Empty(Engine.errors); }

        protected static void Run(float seconds) { Engine.Run(seconds); }

        /// <summary>A blank named texture of the given size.</summary>
        protected static Texture2D Tex(string name, int w, int h) { return new Texture2D(w, h) { name = name }; }

        /// <summary>Moves the mouse to a GUI point (top-left origin).</summary>
        protected static void Point(float x, float y) { Input.SetMouse(x, Screen.height - y); }

        /// <summary>Holds the left button for a few frames, then lets go.</summary>
        protected static void Press(float x, float y)
        {
            Point(x, y);
            Run(0.1f);
            Input.SetKey(KeyCode.Mouse0, true);
            Run(0.1f);
            Input.SetKey(KeyCode.Mouse0, false);
            Run(0.1f);
        }
    }
}
