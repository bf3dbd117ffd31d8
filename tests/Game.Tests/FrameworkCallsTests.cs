/*
 * Drives the framework's public calls through simulated time: a display list that is drawn and
 * clicked, global and simple event dispatch, property tweens, and timed calls. Each test builds
 * its objects, advances time with Run or sends a press with Press, then checks what listeners
 * wrote to lists, or what GUI.drawn holds. Tween and timer calls reach the fields value and place
 * and the method Ping by name, so these live on the test object itself and are the targets those
 * calls change.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using com.branevia.events;
using com.branevia.gui;
using com.branevia.manager;
using com.branevia.motion.tween;
using com.branevia.motion.tween.transition;
using com.branevia.system;

namespace Game.Tests
{
    /// <summary>The framework's calls for any caller (JOBS.md J25 to J28), driven by frames.</summary>
    public class FrameworkCallsTests : EngineTest
    {
        public float value;
        public Vector3 place;
        int pinged;

        public FrameworkCallsTests()
        {
            // xUnit builds a new instance for each test, so this runs before every one. The static
            // timer and tween lists are emptied so that nothing left by an earlier test fires
            // here.
            new GameObject("framework").AddComponent<FrameworkManager>();
            TimerManager.RemoveAll();
            ByteTween.CancelAll();
        }

        public void Ping(int p_times) { pinged += p_times; }

        [Fact]
        public void DisplayListIsDrawnEachFrameAndTakesTheMouse()
        {
            var panel = new GUIContainer("panel") { x = 50, y = 40 };
            GUISprite back = (GUISprite)panel.AddChild(new GUISprite("back", Tex("back", 200, 100)));
            panel.AddChild(new GUIBitmap(Tex("icon", 32, 32)) { x = 10, y = 10 });
            var clip = (GUIMovieClip)panel.AddChild(new GUIMovieClip("clip", Tex("sheet", 64, 16), 10f, 0, 4, 16, 16) { x = 150 });
            clip.loop = true;
            clip.Play();
            panel.AddChild(new GUITextField("pass", "abc") { type = TextFieldType.PASSWORD, y = 80 });
            GUIStage.stage.AddChild(panel);
            var seen = new List<string>();
            panel.AddListener(GUIMouseEventType.CLICK, e => seen.Add(e.target.name + ">" + e.currentTarget.name));
            back.AddListener(GUIMouseEventType.OVER, e => seen.Add("over"));
            // Once the panel offset is added, back spans 50..250 by 40..140, and (200, 100) falls
            // inside it. The press raises OVER on back, then a CLICK whose target is back and
            // whose current target is panel.
            Press(200, 100);
            Run(0.3f);
            GUIStage.stage.RemoveChild(panel);
            Assert.Equal(new[] { "over", "back>panel" }, seen);
            Assert.Contains(GUI.drawn, d => d.what == "back" && d.rect == new Rect(50, 40, 200, 100));
            // The icon's local (10, 10) plus the panel's (50, 40) gives (60, 50).
            Assert.Contains(GUI.drawn, d => d.what == "icon" && d.rect == new Rect(60, 50, 32, 32));
            // The password field draws "***" in place of the three letters of "abc", at its y of
            // 80 plus the panel's 40.
            Assert.Contains(GUI.drawn, d => d.what == "***" && d.rect.y == 120);
            // After 0.3 s of play the looping clip is expected to have left frame 0.
            Assert.NotEqual(0, clip.frame);
            // A clip not yet given its sheet takes a frame; a direction set is read back.
            var empty = new GUIMovieClip("empty");
            empty.Play(2);
            empty.Reset();
            // Setting forward to (0, 1) reads back as a rotation of 90 degrees, while setting up
            // to the same vector reads back as 0.
            empty.forward = new Vector2(0, 1);
            Assert.Equal(90f, empty.rotation, 3);
            empty.up = new Vector2(0, 1);
            Assert.Equal(0f, empty.rotation, 3);
        }

        [Fact]
        public void GlobalAndSimpleEventsReachTheirListeners()
        {
            var seen = new List<string>();
            // The handler records the context, the event name and the argument count, so "open"
            // sent with two arguments becomes "menu:open2".
            GlobalEventHandler menu = (context, ev, args) => seen.Add(context + ":" + ev + args.Length);
            EventManager.AddListener(menu, "menu");
            EventManager.Dispatch("menu", "open", 1, 2);
            // No listener is on the "race" context, and "close" is sent after removal, so neither
            // adds to seen.
            EventManager.Dispatch("race", "start");
            EventManager.RemoveListener(menu, "menu");
            EventManager.Dispatch("menu", "close");
            var simple = new SimpleEventDispatcher<string>();
            simple.AddListener((ev, args) => seen.Add("simple:" + ev + args.Length));
            simple.Dispatch("ping", 7);
            Assert.Equal(new[] { "menu:open2", "simple:ping1" }, seen);
        }

        [Fact]
        public void TweensEaseTheirPropertiesAfterTheirDelay()
        {
            var kinds = new List<TweenEventType>();
            // Tweens value to 10 over 1 s after a 0.2 s delay. The listeners below record each
            // event kind once, in the order first seen.
            TweenNode node = ByteTween.Add(this, "value", 10f, 1f, 0.2f, Penner.EaseInOutQuad);
            foreach (TweenEventType k in new[] { TweenEventType.START, TweenEventType.DELAY, TweenEventType.AWAKE, TweenEventType.COMPLETE })
                node.AddListener(k, e => { if (!kinds.Contains(e.type)) kinds.Add(e.type); });
            // 0.85 times its reciprocal rounds to just under 1 in single precision.
            bool placed = false;
            ByteTween.Add(this, "place", new Vector3(0, 4, 0), 0.85f, 0f, QuinticEase.Out).AddListener(TweenEventType.COMPLETE, e => placed = true);
            // At the end of the delay value is still 0.
            Run(0.2f);
            Assert.Equal(0f, value);
            Run(0.55f);
            // At 0.75 s the tween is 0.55 s into its second, so value sits near the middle. The
            // band is wide enough to allow for frame steps.
            Assert.InRange(value, 3.5f, 6.5f);
            Run(0.6f);
            // By 1.35 s both tweens, which end at 1.2 s and 0.85 s, have landed exactly on their
            // targets.
            Assert.Equal(10f, value);
            Assert.Equal(new Vector3(0, 4, 0), place);
            Assert.True(placed);
            Assert.Equal(new[] { TweenEventType.START, TweenEventType.DELAY, TweenEventType.AWAKE, TweenEventType.COMPLETE }, kinds);
        }

        [Fact]
        public void TimedCallsComeOnceTheirTimeIsUp()
        {
            var calls = new List<string>();
            // Ping is called by name with 2. Since pinged ends at exactly 2, the call came only
            // once.
            Timer.TimedFunction(0.3f, this, "Ping", 2);
            Timer.TimedFunction<string>(0.5f, s => calls.Add(s), "arg");
            Timer.TimedFunction(0.5f, () => calls.Add("empty"));
            Timer.TimedAttrib(0.3f, this, "value", 3f);
            Run(0.2f);
            Assert.Empty(calls);
            Assert.Equal(0, pinged);
            // By 1.2 s every call is due. The two 0.5 s calls come in the order they were set.
            Run(1f);
            Assert.Equal(new[] { "arg", "empty" }, calls);
            Assert.Equal(2, pinged);
            Assert.Equal(3f, value);
        }
    }
}
