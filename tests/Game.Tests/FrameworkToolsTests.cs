/*
 * Exercises the framework's replay, input logs and combos, web loading with XML, numerical
 * analysis, maths and bit helpers, projectiles, collections and reflection, animation, application
 * boot and a spline track. A private Slider class is the target for replay, projectiles and the
 * track, and it keeps whatever each of them calls back with. Some managers are stepped by hand
 * through Frames, which advances one engine frame and then calls the given step. Static managers
 * are emptied at the start or end of tests so their state does not carry into other tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using UnityEngine;
using Xunit;
using com.branevia.animation;
using com.branevia.events;
using com.branevia.game.score;
using com.branevia.hash;
using com.branevia.input;
using com.branevia.manager;
using com.branevia.math;
using com.branevia.math.algebra;
using com.branevia.math.analysis;
using com.branevia.math.spline;
using com.branevia.motion;
using com.branevia.net;
using com.branevia.physics;
using com.branevia.replay;
using com.branevia.system;
using com.branevia.system.collections.generic;

namespace Game.Tests
{
    /// <summary>The framework's replay, input, web, maths and helper calls (JOBS.md J29 to J33).</summary>
    public class FrameworkToolsTests : EngineTest
    {
        public FrameworkToolsTests()
        {
            // Runs before each test and clears timers left by other tests.
            new GameObject("framework").AddComponent<FrameworkManager>();
            TimerManager.RemoveAll();
        }

        /// <summary>
        /// Keeps what replay, projectile and track code hand back. ReplayREC saves x, ReplayPLAY
        /// stores a blend of two saved values, and the projectile and track callbacks keep each
        /// point they are given.
        /// </summary>
        class Slider : IReplayable, IProjectileTarget, ITrackeable
        {
            public float x;
            public readonly List<float> played = new List<float>();
            public readonly List<Vector3> points = new List<Vector3>();
            public Transform reference { get; set; }
            public object ReplayREC() { return x; }
            /// <summary>
            /// A blend of 0 gives p_data and 1 gives p_data_next; for example, 3 and 4 at 0.5 give
            /// 3.5.
            /// </summary>
            public void ReplayPLAY(object p_data, object p_data_next, float p_blend) { played.Add(Mathf.Lerp((float)p_data, (float)p_data_next, p_blend)); }
            public void ProjectileUpdate(Projectile p) { points.Add(p.Sample()); }
            public void ProjectileCollision(Projectile p) { }
            public void PlaceOnCurve(Vector3 p_point, float p_ratio, CatmullRom<Vector3> p_curve) { points.Add(p_point); }
        }

        /// <summary>
        /// Advances the engine one frame and then runs each, count times, so every step sees the
        /// new frame.
        /// </summary>
        static void Frames(int count, Action each)
        {
            for (int i = 0; i < count; i++)
            {
                Engine.Frame();
                each();
            }
        }

        [Fact]
        public void ReplayPlaysBackWhatItRecorded()
        {
            var slider = new Slider();
            var replay = new Replay(30, 2, 30);
            replay.Add(slider);
            replay.Record();
            // x grows after each Update, so the first record holds 0 and the thirtieth holds 29.
            Frames(30, () => { replay.Update(); slider.x += 1; });
            // One added once recording is done has nothing to play and is left where it is.
            var late = new Slider();
            replay.Add(late);
            // late was added only after recording ended, so it has no data to play.
            replay.Play();
            // 40 frames outlast the 30 recorded, so play reaches PLAY_END.
            Frames(40, replay.Update);
            Assert.Equal(ReplayState.PLAY_END, replay.state);
            Assert.Empty(late.played);
            // The first value played is a blend of the first two records, 0 and 1.
            Assert.InRange(slider.played[0], 0f, 1f);
            Assert.Equal(29f, slider.played[slider.played.Count - 1], 3);
            var managed = new Slider();
            ReplayManager.Initialize(30, 2, 30);
            ReplayManager.Add(managed);
            ReplayManager.Record();
            Frames(30, () => { ReplayManager.Update(); managed.x += 1; });
            ReplayManager.PlayAtTime(0.5f);
            // Halfway through the recorded values 0 to 29 is 14.5.
            Assert.Equal(14.5f, managed.played[0], 3);
        }

        [Fact]
        public void InputLogTimesAPressAndAComboMatchesItsKeys()
        {
            var logged = new List<InputLogEventType>();
            float hit = 0;
            // Records each log event kind once and keeps the hit time of the latest event.
            InputLogManager.Add(KeyCode.Space, e => { if (!logged.Contains(e.type)) logged.Add(e.type); hit = e.target.hitTime; });
            var combo = new InputCombo<string>(1f, 0f, 4, KeyCode.A, KeyCode.B);
            combo.AddCombo("ab", new[] { KeyCode.A, KeyCode.B });
            var kinds = new List<InputComboEventType>();
            string matched = null;
            InputComboManager.Add(combo, e => kinds.Add(e.type));
            combo.AddListener(InputComboEventType.COMBO_MATCH, e => matched = e.target.match);
            // Space is held for 9 frames and A and B for 1 frame each. Each key is followed by 2
            // released frames.
            foreach ((KeyCode key, int frames) in new[] { (KeyCode.Space, 9), (KeyCode.A, 1), (KeyCode.B, 1) })
            {
                Input.SetKey(key, true);
                Frames(frames, () => { InputLogManager.Update(); InputComboManager.Update(); });
                Input.SetKey(key, false);
                Frames(2, () => { InputLogManager.Update(); InputComboManager.Update(); });
            }
            // A log and a combo that take themselves out in their callbacks: the ones after them
            // are still stepped.
            var started = new List<string>();
            // Each callback below either removes its own entry or records that its entry was still
            // stepped in the same pass.
            InputLogManager.Add(KeyCode.X, e => InputLogManager.Remove(KeyCode.X));
            InputLogManager.Add(KeyCode.Y, e => started.Add("log"));
            var once = new InputCombo<string>(1f, 0f, 4, KeyCode.X);
            InputComboManager.Add(once, e => InputComboManager.Remove(once));
            InputComboManager.Add(new InputCombo<string>(1f, 0f, 4, KeyCode.X), e => started.Add("combo"));
            Input.SetKey(KeyCode.X, true);
            Input.SetKey(KeyCode.Y, true);
            Frames(1, () => { InputLogManager.Update(); InputComboManager.Update(); });
            // Both managers are static, so they are emptied here, before any assertion can fail
            // and leave them holding entries.
            InputLogManager.RemoveAll();
            InputComboManager.RemoveAll();
            Assert.Contains("log", started);
            Assert.Contains("combo", started);
            Assert.Equal(new[] { InputLogEventType.START, InputLogEventType.UPDATE, InputLogEventType.COMPLETE }, logged);
            // Nine held frames are expected to give a hit time of 0.3.
            Assert.Equal(0.3f, hit, 3);
            // The A then B presses are expected to give one start, two updates, then the match.
            Assert.Equal(new[] { InputComboEventType.COMBO_START, InputComboEventType.COMBO_UPDATE, InputComboEventType.COMBO_UPDATE, InputComboEventType.COMBO_MATCH }, kinds);
            Assert.Equal("ab", matched);
        }

        [Fact]
        public void WebLoadsAPageWhoseXmlIsRead()
        {
            // Binding to port 0 lets the system pick a free port. The probe is then stopped so the
            // HttpListener can take that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            string address = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var server = new HttpListener();
            server.Prefixes.Add(address + "/");
            server.Start();
            // Answers a single request with a small ranking XML body.
            server.BeginGetContext(r =>
            {
                HttpListenerContext c = server.EndGetContext(r);
                byte[] body = Encoding.UTF8.GetBytes("<ranking><user name=\"Ana\" points=\"10\"/></ranking>");
                c.Response.OutputStream.Write(body, 0, body.Length);
                c.Response.Close();
            }, null);
            // GAME_SERVER is pointed at the local listener for the load and restored in finally.
            // The assertions rely on the load reaching this listener.
            string server0 = Environment.GetEnvironmentVariable("GAME_SERVER");
            Environment.SetEnvironmentVariable("GAME_SERVER", address);
            try
            {
                var kinds = new List<WebEventType>();
                string name = null;
                int points = 0;
                // The handler reads the XML only on COMPLETE; earlier kinds are just recorded.
                Web.Load("http://game.example/ranking", e =>
                {
                    kinds.Add(e.type);
                    if (e.type != WebEventType.COMPLETE) return;
                    XML user = e.target.xml["user"][0];
                    name = user["@name"];
                    points = user["@points"];
                });
                Run(0.5f);
                Assert.Equal(new[] { WebEventType.START, WebEventType.PROGRESS, WebEventType.COMPLETE }, kinds);
                Assert.Equal("Ana", name);
                Assert.Equal(10, points);
            }
            finally
            {
                Environment.SetEnvironmentVariable("GAME_SERVER", server0);
                server.Close();
            }
        }

        [Fact]
        public void AnalysisFitsSolvesAndFindsRoots()
        {
            // Through (0, 1), (1, 2) and (2, 5) the fit is x² + 1. At 3 it gives 10, and its
            // derivative 2x gives 6.
            Polynomial fit = Interpolation.Newton(2, new Vector2(0, 1), new Vector2(1, 2), new Vector2(2, 5));
            Assert.Equal(10f, fit.Solve(3f), 3);
            Assert.Equal(6f, fit.Derivate(3f), 3);
            Assert.Equal(0f, new Polynomial(4f).Derivate(3f));
            // The rows read y = 3 and 2x = 4, so the solution is x = 2, y = 3.
            Assert.Equal(new[] { 2f, 3f }, LinearSystem.LinearSolve(new float[,] { { 0, 1, 3 }, { 2, 0, 4 } }, 2));
            // Coefficients run from the constant up, giving x² - 2, whose root in [0, 2] is √2.
            var p = new Polynomial(-2f, 0f, 1f);
            // Each method gets a bracket or starting points around √2 and must agree with it to
            // three decimals.
            foreach (float root in new[] { RootMethod.Bipartition(p, 0f, 2f, 1e-4f, 30), RootMethod.FalsePosition(p, 0f, 2f, 1e-4f), RootMethod.NewtonRaphson(p, 1f, 1e-4f), RootMethod.Secant(p, 1f, 2f, 1e-4f) })
                Assert.Equal(Mathf.Sqrt(2f), root, 3);
        }

        [Fact]
        public void NumbersColoursScoresBitsAndHashes()
        {
            Assert.Equal(7.5f, XMath.Lerp(5f, 10f, 0.5f));
            // Lerp from 10 down to 4 at 0.5 gives 7, even though the values are unsigned.
            Assert.Equal(7u, XMath.Lerp(10u, 4u, 0.5f));
            // hexRGB puts an alpha byte of FF above the 0x804020 colour.
            Assert.Equal(0xFF804020u, new XColor(0x804020u).hexRGB);
            Assert.Equal(new XColor(0.5f, 0.5f, 0.5f, 1f), XColor.Lerp(XColor.black, XColor.white, 0.5f));
            var score = new Score();
            score[0] = new ScoreValue(1f, 1f);
            score[1] = new ScoreValue(3f, 0f);
            Assert.Equal(0.25f, score.total);
            // Two values are packed into one uint, and each is read back with the same arguments
            // it was packed with.
            uint packed = Bitwise.Map(5u, 3u, 4) | Bitwise.Map(0.5f, 0f, 1f, 4u);
            Assert.Equal(5u, Bitwise.Unmap(packed, 3u, 4));
            Assert.Equal(0.5f, Bitwise.Unmap(packed, 0f, 1f, 4u));
            // One sets bit 2, which is 4. ORed with 1 that gives 0b101, and Zero clears bit 0,
            // leaving 0b100.
            Assert.Equal(0b100, Bitwise.Zero(Bitwise.One(0, 2) | 1, 0));
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", XHash.MD5("abc"));
        }

        [Fact]
        public void ProjectileLaunchedAtATargetLandsThere()
        {
            var slider = new Slider();
            ProjectileManager.RemoveAll();
            // At 45 degrees the peak of the arc is a quarter of the range: 10 / 4 = 2.5.
            ProjectileManager.Create(slider, Vector3.zero, new Vector3(10, 0, 0), Mathf.PI / 4f, 9.81f);
            for (float t = 0; t < 3f; t += Time.fixedDeltaTime)
                ProjectileManager.FixedUpdate();
            ProjectileManager.RemoveAll();
            // The first sample past x = 1 that is at or below the ground is taken as the landing.
            Vector3 landing = slider.points.Find(p => p.x > 1f && p.y <= 0f);
            Assert.Equal(10f, landing.x, 0);
            Assert.InRange(slider.points.Max(p => p.y), 2.4f, 2.6f);
            // Too low an angle for a higher target: the arc tops out on the target.
            var high = new Slider();
            ProjectileManager.Create(high, Vector3.zero, new Vector3(8, 5, 0), 0f, 9.81f);
            for (float t = 0; t < 1.2f; t += Time.fixedDeltaTime)
                ProjectileManager.FixedUpdate();
            ProjectileManager.RemoveAll();
            // Ordering by -y puts the highest sample first.
            Vector3 top = high.points.OrderBy(p => -p.y).First();
            Assert.Equal(8f, top.x, 0);
            Assert.Equal(5f, top.y, 1);
        }

        [Fact]
        public void ListsQueuesReflectionAndBenchmark()
        {
            var list = new XList<int> { 3, 1, 2 };
            // With an ascending comparer, 3, 1, 2 sorts to 1, 2, 3.
            list.Sort((a, b) => a - b);
            Assert.Equal(new[] { 1, 2, 3 }, list);
            list.Scramble();
            // Scramble only reorders, so sorting again gives back the same items.
            Assert.Equal(new[] { 1, 2, 3 }, list.OrderBy(n => n));
            var queue = new XQueue<string>();
            queue.Enqueue("a");
            queue.Enqueue("b");
            Assert.Equal("a", queue.Dequeue());
            // ToString lists the items still queued, in brackets.
            Assert.Equal("[b]", queue.ToString());
            // Dequeue is called by name and returns the last item, "b".
            Assert.Equal("b", Reflection.Invoke(queue, "Dequeue"));
            var any = new XQueue();
            any.Enqueue(1);
            Assert.Equal(1, any.Dequeue());
            var weight = new ScoreValue(1f, 2f);
            // Sets the value member by name; true means the set succeeded.
            Assert.True(Reflection.SetValue(weight, "value", 5f));
            // The runtime type name of the boxed value is compared against TypeName.FLOAT.
            Assert.Equal(TypeName.FLOAT, Reflection.GetValue<object>(weight, "value").GetType().Name);
            Assert.Equal(5f, Reflection.GetValue<float>(weight, "value"));
            // Only the leading word of the report is checked.
            Assert.StartsWith("Benchmark", Benchmark.Compare(4, "a", () => { }, "b", () => { }));
        }

        [Fact]
        public void AnimationManagerCrossFadesItsRegisteredClips()
        {
            var anim = new GameObject("runner").AddComponent<Animation>();
            anim.AddClip(new AnimationClip { length = 2f }, "run");
            var manager = new AnimationManager<string>(4, anim);
            // With the 0.5 passed here, the 2 s clip is expected to report 4 s.
            manager.Register("run", "run", 0.5f, WrapMode.Loop);
            manager.Register("idle", new AnimationInfo("idle"));
            manager.Update("run");
            Assert.True(anim.IsPlaying("run"));
            Assert.Equal("run", manager.GetCurrent());
            Assert.Equal(4f, manager.GetDuration("run"));
            // Switching to idle stops run and starts idle.
            manager.Update("idle");
            Assert.False(anim.IsPlaying("run"));
            Assert.True(anim.IsPlaying("idle"));
        }

        [Fact]
        public void ApplicationManagerBootsThroughSceneZeroToSceneOne()
        {
            // The engine's scene list and loader are saved here and restored in finally.
            string[] scenes = Engine.scenes;
            Action<string, int> loader = Engine.sceneLoader;
            Engine.scenes = new[] { "boot", "menu" };
            // Loading scene 0 creates a fresh ApplicationManager, as a boot scene would.
            Engine.sceneLoader = (name, index) => { if (index == 0) new GameObject("app").AddComponent<ApplicationManager>(); };
            try
            {
                ApplicationManager.hasInit = false;
                int heard = 0;
                EventManager.AddListener((context, ev, args) => heard++, "menu");
                // Booting is expected to pass through scene 0 and end in scene 1, "menu".
                new GameObject("app").AddComponent<ApplicationManager>();
                Run(0.2f);
                Assert.Equal("menu", Application.loadedLevelName);
                Assert.NotNull(GameObject.Find("_ApplicationManager.menu"));
                EventManager.Dispatch("menu", "open");
                // The listener added before booting is no longer heard once the boot is done.
                Assert.Equal(0, heard);
                // FloatInfo's format reads "1.5" as 1.5.
                Assert.Equal(1.5f, float.Parse("1.5", ApplicationManager.FloatInfo()));
            }
            finally
            {
                Engine.scenes = scenes;
                Engine.sceneLoader = loader;
            }
        }

        [Fact]
        public void TrackPlacesItsTargetsOnTheCurveThroughItsNodes()
        {
            var track = new GameObject("track").AddComponent<Track>();
            // Four child nodes along x, at 0, 10, 20 and 30.
            for (int i = 0; i < 4; i++)
            {
                Transform node = new GameObject("node").transform;
                node.parent = track.transform;
                node.position = new Vector3(10 * i, 0, 0);
            }
            // One frame passes before the car is added and the track is made active.
            Run(0.1f);
            var car = new Slider { reference = new GameObject("car").transform };
            car.reference.position = new Vector3(10, 3, 0);
            track.targets.Add(car);
            track.active = true;
            Run(0.1f);
            // The car at (10, 3) is placed on the curve at x 10, y 0.
            Assert.Equal(10f, car.points[0].x, 2);
            Assert.Equal(0f, car.points[0].y, 2);
            // Past the last node it is placed past the end, not back before it.
            car.reference.position = new Vector3(32, 0, 0);
            Run(0.1f);
            // At x 32, past the last node at 30, the placed point stays between 30.1 and 32.
            Assert.InRange(car.points[car.points.Count - 1].x, 30.1f, 32f);
        }
    }
}
