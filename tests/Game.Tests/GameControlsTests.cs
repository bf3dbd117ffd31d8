/*
 * Tests three game controls inside the engine harness: a three-texture button, the Trail component
 * and a Sound played through a SoundManager. The button test moves the pointer and mouse button,
 * runs frames and checks the alpha of the button's children, what GUI.drawn recorded and the exact
 * order of the events it raised. The trail test moves the object frame by frame and checks which
 * points are laid and when they expire. The sound test counts PLAY, REPEAT_COMPLETE and COMPLETE
 * events against the clip's 0.5 s length and checks pause against content.isPlaying.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using com.branevia.gui;
using com.branevia.mesh;
using com.valnonex.buttons;

namespace Game.Tests
{
    public class GameControlsTests : EngineTest
    {
        public GameControlsTests() { new GameObject("framework").AddComponent<FrameworkManager>(); }

        /// <summary>
        /// The texture's name is what GUI.drawn reports as `what`, so the asserts can tell the
        /// three button textures apart.
        /// </summary>
        static Texture2D Tex(string name, int w, int h) { return new Texture2D(w, h) { name = name }; }

        [Fact]
        public void ButtonShowsItsStatesAndRaisesItsEvents()
        {
            var button = new Button(Tex("idle", 100, 40), Tex("over", 100, 40), Tex("down", 100, 40));
            button.x = 200;
            button.y = 100;
            // With 0.1 s fades, the 0.5 s runs below are long enough for every fade to finish.
            button.TweenTime = 0.1f;
            GUIStage.stage.AddChild(button);
            var seen = new List<ButtonEventType>();
            // Each listener records its event's type, so the assert at the end checks both which
            // events were raised and their order.
            foreach (ButtonEventType t in new[] { ButtonEventType.OVER, ButtonEventType.DOWN, ButtonEventType.UP, ButtonEventType.CLICK, ButtonEventType.OUT, ButtonEventType.FINISH_HIDING })
                button.AddListener(t, e => seen.Add((ButtonEventType)e.type));
            // The button takes its width from its 100-pixel textures.
            Assert.Equal(100f, button.width);

            // (250, 120) lies inside the button at x 200 to 300 and y 100 to 140.
            Point(250, 120);
            Run(0.5f);
            // Hovered, the child at index 1 is fully shown and the one at index 0 is hidden;
            // moving away below returns index 1 to zero.
            Assert.Equal(1f, button[1].alpha);
            Assert.Equal(0f, button[0].alpha);
            // Held down, the down texture is drawn; let go, it is not.
            Input.SetKey(KeyCode.Mouse0, true);
            Run(0.2f);
            Assert.Contains(GUI.drawn, d => d.what == "down" && d.alpha > 0);
            Input.SetKey(KeyCode.Mouse0, false);
            Run(0.1f);
            Assert.DoesNotContain(GUI.drawn, d => d.what == "down" && d.alpha > 0);
            Point(600, 400);
            Run(0.5f);
            Assert.Equal(0f, button[1].alpha);
            button.Hide();
            Run(0.3f);
            Assert.Equal(new[] { ButtonEventType.OVER, ButtonEventType.DOWN, ButtonEventType.UP, ButtonEventType.CLICK, ButtonEventType.OUT, ButtonEventType.FINISH_HIDING }, seen);
            GUIStage.stage.RemoveChild(button);
        }

        [Fact]
        public void TrailLaysPointsOnlyWhileEmittingAndTheyExpire()
        {
            var trail = new GameObject("wheel").AddComponent<Trail>();
            trail.duration = 0.5f;
            trail.fade = 0.2f;
            trail.emit = true;
            // Ten frames of 1/30 s each, with the object moved one unit along z per frame, lay ten
            // points at z 0 to 9.
            for (int i = 0; i < 10; i++)
            {
                trail.transform.position = new Vector3(0, 0, i);
                Run(1f / 30f);
            }
            Assert.Equal(10, trail.points.Count);
            Assert.Equal(new Vector3(0, 0, 9), trail.points[9].pivot);
            trail.emit = false;
            // Moved with emit off, the object adds no point at z 20, so every point left still has
            // z below 10.
            trail.transform.position = new Vector3(0, 0, 20);
            Run(0.1f);
            Assert.InRange(trail.points.Count, 1, 10);
            Assert.All(trail.points, p => Assert.True(p.pivot.z < 10));
            Run(1f);
            // One second later the last point is 1.1 s old, past the 0.5 s duration and 0.2 s fade
            // together, and none are left.
            Assert.Empty(trail.points);
        }

        [Fact]
        public void SoundTellsItsListenersWhenItPlaysAndCompletes()
        {
            Engine.BeginScene();
            new GameObject("sounds").AddComponent<SoundManager>().audioClipList = new[] { new AudioClip { name = "horn", length = 0.5f } };
            Engine.EndScene();
            var sound = new Sound("horn");
            var seen = new List<SoundEventType>();
            sound.AddListener(SoundEventType.PLAY, e => seen.Add(e.type));
            sound.AddListener(SoundEventType.COMPLETE, e => { seen.Add(e.type); Assert.Same(sound, e.target); });
            sound.Play(0f);
            Run(0.3f);
            // At 0.3 s into the 0.5 s clip, only PLAY has been raised.
            Assert.Equal(new[] { SoundEventType.PLAY }, seen);
            Run(0.5f);
            Assert.Equal(new[] { SoundEventType.PLAY, SoundEventType.COMPLETE }, seen);
            Assert.False(sound.content.isPlaying);
            // Three passes: two repeats, then the end; paused and unpaused, it plays on.
            int repeats = 0;
            sound.AddListener(SoundEventType.REPEAT_COMPLETE, e => repeats++);
            seen.Clear();
            // Three passes of 0.5 s take 1.5 s, within the 2 s run; PLAY is raised for each pass
            // and REPEAT_COMPLETE after each of the first two.
            sound.Play(0f, 3);
            Run(2f);
            Assert.Equal(2, repeats);
            Assert.Equal(new[] { SoundEventType.PLAY, SoundEventType.PLAY, SoundEventType.PLAY, SoundEventType.COMPLETE }, seen);
            sound.Play(0f);
            Run(0.2f);
            sound.pause = true;
            Assert.False(sound.content.isPlaying);
            sound.pause = false;
            Assert.True(sound.content.isPlaying);
        }
    }
}
