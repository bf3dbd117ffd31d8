/*
 * Checks core framework pieces over simulated time: an event dispatcher keyed by integer type,
 * timers that step, pause and complete, and a ByteTween that moves a GUI sprite. Tests advance
 * time with Run and then read what their listeners recorded.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using com.branevia.events;
using com.branevia.gui;
using com.branevia.manager;
using com.branevia.motion.tween;
using com.branevia.system;

namespace Game.Tests
{
    public class FrameworkCoreTests : EngineTest
    {
        /// <summary>
        /// Runs before each test, so each one has a FrameworkManager on a fresh GameObject.
        /// </summary>
        public FrameworkCoreTests() { new GameObject("framework").AddComponent<FrameworkManager>(); }

        [Fact]
        public void EventDispatcherRoutesByTypeAndForgetsRemovedListeners()
        {
            var d = new EventDispatcher();
            var seen = new List<string>();
            // Records "a", the type and the first parameter, so dispatching type 1 with "x" gives
            // "a1x".
            BaseEventHandler a = e => seen.Add("a" + e.type + e.param[0]);
            d.AddListener(1, a);
            d.AddListener(2, e => seen.Add("b" + e.type));
            d.Dispatch(1, "x");
            d.RemoveListener(1, a);
            d.Dispatch(1, "y");
            d.Dispatch(2);
            Assert.Equal(new[] { "a1x", "b2" }, seen);
            // Removing the only listener of type 1 leaves none.
            Assert.False(d.HasListener(1));
        }

        [Fact]
        public void TimerRunsItsCyclesThenCompletes()
        {
            var t = new Timer(0.5f, 1);
            int steps = 0, completes = 0;
            t.AddListener(TimerEventType.STEP, e => steps++);
            t.AddListener(TimerEventType.COMPLETE, e => { completes++; Assert.Same(t, e.target); });
            t.Start();
            // By 0.8 s one 0.5 s cycle has stepped. By 1.4 s a second has stepped, and only then
            // does COMPLETE come, once.
            Run(0.8f);
            Assert.Equal(1, steps);
            Assert.Equal(0, completes);
            Run(0.6f);
            Assert.Equal(2, steps);
            Assert.Equal(1, completes);
            Assert.True(t.isCompleted);
        }

        [Fact]
        public void PausedTimerWaitsAndSaysSo()
        {
            var kinds = new List<TimerEventType>();
            var t = new Timer(0.2f);
            t.AddListener(TimerEventType.PAUSE, e => kinds.Add(e.type));
            t.AddListener(TimerEventType.UNPAUSE, e => kinds.Add(e.type));
            t.Start();
            // The 0.2 s timer is paused right after starting, so it is not done after 0.5 s. Once
            // unpaused, it finishes within the next 0.5 s.
            t.paused = true;
            Run(0.5f);
            Assert.False(t.isCompleted);
            t.paused = false;
            Run(0.5f);
            Assert.True(t.isCompleted);
            Assert.Equal(new[] { TimerEventType.PAUSE, TimerEventType.UNPAUSE }, kinds);
        }

        [Fact]
        public void ByteTweenMovesAGuiObjectOverFramesAndEndsOnTheValue()
        {
            var sprite = new GUISprite("tweened");
            GUIStage.stage.AddChild(sprite);
            bool done = false;
            // A null transition is passed, and the wide band checked at 0.5 s allows for whatever
            // easing that gives.
            TweenNode node = ByteTween.Add(sprite, "x", 300f, 1f, 0f, null);
            node.AddListener(TweenEventType.COMPLETE, e => done = true);
            Run(0.5f);
            Assert.InRange(sprite.x, 60f, 240f);
            Run(0.7f);
            Assert.True(done);
            // After 1.2 s the tween has completed and left x exactly on 300.
            Assert.Equal(300f, sprite.x);
            GUIStage.stage.RemoveChild(sprite);
        }
    }
}
