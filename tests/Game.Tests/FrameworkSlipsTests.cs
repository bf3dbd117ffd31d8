/*
 * Pins down rules the framework keeps in awkward cases: easings reach their ends, random draws
 * stay in range, timers survive removal in mid-pass, and typed dispatchers deliver to the right
 * listeners. Others cover XML attribute reads, timed global events, Catmull-Rom sampling over
 * non-vector keys, and text field sizing and input. Most tests call the framework directly. The
 * timed and GUI ones advance time with Run and feed input through Press, Input.Type and
 * Input.SetKey.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;
using com.branevia.events;
using com.branevia.gui;
using com.branevia.input;
using com.branevia.manager;
using com.branevia.math;
using com.branevia.math.spline;
using com.branevia.motion.tween;
using com.branevia.motion.tween.transition;
using com.branevia.net;
using com.branevia.system;

namespace Game.Tests
{
    /// <summary>The rules of the framework's mended slips (GAPS.md F1 to F8).</summary>
    public class FrameworkSlipsTests : EngineTest
    {
        public FrameworkSlipsTests()
        {
            // The timers are emptied so that timers from other tests stay out of the direct Update
            // pass below.
            new GameObject("framework").AddComponent<FrameworkManager>();
            TimerManager.RemoveAll();
        }

        /// <summary>
        /// Yields one theory case for each public static field of the six easing classes. Each case
        /// is labelled "Type.Field" and passes the field's value as the handler.
        /// </summary>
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
            // Each easing maps 0 to 0 and 1 to 1, to four decimals.
            Assert.Equal(0f, ease(0f), 4);
            Assert.Equal(1f, ease(1f), 4);
        }

        [Theory]
        [InlineData(-3f, 4f, 25f)]
        [InlineData(5f, 2f, 4f)]
        [InlineData(13f, 4f, 25f)]
        public void SquaredSegmentDistanceIsTheDistanceSquared(float x, float y, float expected)
        {
            // The segment runs from the origin to (10, 0, 0). (-3, 4) is nearest the origin,
            // giving 9 + 16 = 25. (5, 2) projects inside the segment at 2 away, giving 4. (13, 4)
            // is nearest (10, 0), giving 9 + 16 = 25.
            Assert.Equal(expected, XMath.PointSegmentDistanceSqr(new Vector3(x, y, 0), Vector3.zero, new Vector3(10, 0, 0)), 3);
        }

        [Fact]
        public void GenericRandomGivesItsOwnType()
        {
            Assert.InRange(XMath<double>.random, 0.0, 1.0);
            Assert.InRange(XMath<uint>.RandomRange(2u, 5u), 2u, 5u);
            // A range whose ends are both red can only give red.
            Assert.Equal(XColor.red, XMath<XColor>.RandomRange(XColor.red, XColor.red));
        }

        /// <summary>Random draws reach every value they may: the least of a range below zero, the
        /// last index of a shuffle, any direction.</summary>
        [Fact]
        public void RandomDrawsReachEveryValueTheyMay()
        {
            var drawn = new int[7];
            // Adding 3 maps -3..3 onto indexes 0..6, so a draw of 4 would throw. 7000 draws give
            // about 1000 per value, and 800..1200 allows for chance.
            for (int i = 0; i < 7000; i++) drawn[XMath.RandomRange(-3, 4) + 3]++;
            Assert.All(drawn, n => Assert.InRange(n, 800, 1200));
            var orders = new HashSet<string>();
            // Two items have two orders, and 50 shuffles must show both, so the last index is
            // reached.
            for (int i = 0; i < 50; i++) orders.Add(string.Join(",", XMath.RandomIndexList(2)));
            Assert.Equal(2, orders.Count);
            // Two draws in a row are expected to differ.
            Assert.NotEqual(XMath<Vector4>.random, XMath<Vector4>.random);
        }

        /// <summary>A listener of one timer stops a timer (-1: removes all) in the middle of the
        /// pass: each timer still there is stepped once, and nothing throws.</summary>
        [Theory]
        [InlineData(0, 0, "111")]
        [InlineData(1, 0, "111")]
        [InlineData(0, 1, "101")]
        [InlineData(1, -1, "110")]
        public void TimerRemovedDuringTheUpdatePassSkipsNoOther(int stopper, int stopped, string expected)
        {
            var timers = new Timer[3];
            // Each timer's UPDATE listener turns its '0' into '1', so the final string shows which
            // timers were stepped.
            var steps = new char[] { '0', '0', '0' };
            for (int i = 0; i < 3; i++)
            {
                int n = i;
                timers[i] = new Timer(10f);
                timers[i].AddListener(TimerEventType.UPDATE, e => steps[n]++);
                timers[i].Start();
            }
            // This is added after the counting listener, so the stopper counts itself before it
            // stops anything. In the cases: 0 stops itself, giving 111. 1 stops 0 after 0 has
            // stepped, giving 111. 0 stops 1 before its turn, giving 101. 1 removes all after 0
            // and 1 have stepped, giving 110.
            timers[stopper].AddListener(TimerEventType.UPDATE, e => { if (stopped < 0) TimerManager.RemoveAll(); else timers[stopped].Stop(); });
            // One direct pass with no frame in between, so each timer can be stepped at most once.
            TimerManager.Update();
            Assert.Equal(expected, new string(steps));
        }

        /// <summary>Each typed event reaches the listeners of its own kind and tells that kind.</summary>
        [Fact]
        public void TypedEventsReachTheirKindsListenersAndTellTheKind()
        {
            var seen = new List<string>();
            var mono = new EventDispatcher<MonoEventType, MonoEventHandler>();
            mono.AddListener(MonoEventType.GUI, e => seen.Add(e.type.ToString()));
            mono.Dispatch(new MonoEvent(MonoEventType.GUI));
            // The tween is never run; only its dispatch is used.
            var tween = new TweenNode(null, this, "x", 1f);
            tween.AddListener(TweenEventType.UPDATE, e => seen.Add(e.type.ToString()));
            tween.Dispatch(TweenEventType.UPDATE);
            var web = new WebNode("http://127.0.0.1/");
            web.AddListener(WebEventType.PROGRESS, e => seen.Add(e.type.ToString()));
            web.Dispatch(WebEventType.PROGRESS);
            var combo = new InputCombo<int>(1f, 0f, 4);
            combo.AddListener(InputComboEventType.COMBO_MATCH, e => seen.Add(e.type.ToString()));
            combo.Dispatch(InputComboEventType.COMBO_MATCH);
            var log = new InputLog<KeyCode>(KeyCode.Space);
            log.AddListener(InputLogEventType.COMPLETE, e => seen.Add(e.type.ToString()));
            log.Dispatch(InputLogEventType.COMPLETE);
            // Each dispatcher's listener ran once, in dispatch order, and reported its own kind.
            Assert.Equal(new[] { "GUI", "UPDATE", "PROGRESS", "COMBO_MATCH", "COMPLETE" }, seen);
        }

        [Fact]
        public void XmlAttributeReadsAsItsValue()
        {
            // The &amp; entity reads back as &, and the points attribute converts to the int 12.
            XML user = new XML("<users><user name=\"A&amp;B\" points=\"12\"/></users>")["user"][0];
            Assert.Equal("A&B", (string)user["@name"]);
            Assert.Equal(12, (int)user["@points"]);
        }

        [Fact]
        public void TimedEventIsDispatchedOnceAfterItsTime()
        {
            int count = 0;
            EventManager.AddListener((context, ev, args) => count++, "timed");
            // One event timed at 0.5 s. It is not seen at 0.4 s, is seen once by 0.7 s, and does
            // not repeat by 1.7 s.
            EventManager.TimedEvent(0.5f, "timed", "go");
            Run(0.4f);
            Assert.Equal(0, count);
            Run(0.3f);
            Assert.Equal(1, count);
            Run(1f);
            Assert.Equal(1, count);
            // EventManager is static, so the anonymous listener is cleared here.
            EventManager.ClearAll();
        }

        /// <summary>The curve passes through its keys whatever their type; Transform keys are
        /// sampled at their current positions by the static Sample.</summary>
        [Fact]
        public void CatmullRomPassesThroughColourRotationAndTransformKeys()
        {
            var colours = new CatmullRom<Color>(3) { Color.red, Color.green, Color.blue };
            // With three keys, 0.5 lands exactly on the middle key.
            Assert.Equal(Color.green, colours.Sample(0.5f).point);
            var turns = new CatmullRom<Quaternion>(3) { Quaternion.identity, Quaternion.Euler(0, 90, 0), Quaternion.Euler(0, 180, 0) };
            Assert.Equal(Quaternion.Euler(0, 90, 0), turns.Sample(0.5f).point);
            // A quarter of the way along, the rotated forward stays a unit vector. Its x is the
            // sine of the yaw, so 0.1..0.9 puts the turn strictly between the first two keys.
            Vector3 between = turns.Sample(0.25f).point * Vector3.forward;
            Assert.Equal(1f, between.magnitude, 4);
            Assert.InRange(between.x, 0.1f, 0.9f);
            var nodes = new CatmullRom<Transform>(3);
            for (int i = 0; i < 3; i++)
                nodes.Add(new GameObject("node").transform);
            nodes[1].position = new Vector3(0, 5, 0);
            // The instance Sample gives default for Transform keys; only the static Sample reads
            // their positions.
            Assert.Equal(default(Transform), nodes.Sample(0.5f).point);
            Assert.Equal(new Vector3(0, 5, 0), CatmullRom<Transform>.Sample(nodes, 0.5f).point);
        }

        [Fact]
        public void TextFieldIsAsWideAsItsWidestLine()
        {
            var field = new GUITextField("lines", "a long line\nab");
            // The width matches "a long line" measured alone, not the shorter "ab" and not the
            // whole text.
            Assert.Equal(new GUIStyle().CalcSize(new GUIContent("a long line")).x, field.width);
        }

        /// <summary>An input field that sizes itself to its text (the default) still tells of each
        /// change, erase and enter.</summary>
        [Fact]
        public void SelfSizingInputFieldTellsOfChangesErasesAndEnter()
        {
            // INPUT type is set, and the width is left to size itself.
            var field = new GUITextField("input", "go") { type = TextFieldType.INPUT, x = 100, y = 100 };
            field.singleLine = true;
            var seen = new List<GUITextEventType>();
            foreach (GUITextEventType t in new[] { GUITextEventType.TEXT_FIELD_CHANGE, GUITextEventType.TEXT_FIELD_ERASE, GUITextEventType.TEXT_FIELD_ENTER_PRESS })
                field.AddListener(t, e => seen.Add((GUITextEventType)e.type));
            GUIStage.stage.AddChild(field);
            // (105, 105) lies inside the field placed at (100, 100), so the press lands on it
            // before the typing.
            Press(105, 105);
            Input.Type("a");
            Run(0.1f);
            foreach (KeyCode key in new[] { KeyCode.Backspace, KeyCode.Return })
            {
                // Each key is held for one 0.1 s run and released before the next key.
                Input.SetKey(key, true);
                Run(0.1f);
                Input.SetKey(key, false);
            }
            GUIStage.stage.RemoveChild(field);
            // "go" plus "a" gives "goa". Backspace takes it back to "go", and Return then adds a
            // newline.
            Assert.Equal("go\n", field.text);
            // Typing gives CHANGE. Backspace gives ERASE, then CHANGE. Return gives CHANGE, then
            // ENTER_PRESS.
            Assert.Equal(new[] { GUITextEventType.TEXT_FIELD_CHANGE, GUITextEventType.TEXT_FIELD_ERASE, GUITextEventType.TEXT_FIELD_CHANGE,
                GUITextEventType.TEXT_FIELD_CHANGE, GUITextEventType.TEXT_FIELD_ENTER_PRESS }, seen);
        }
    }
}
