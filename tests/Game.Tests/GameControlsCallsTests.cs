/*
 * Tests the game's screen lock, sound manager, time-scale manager and container mask inside the
 * engine harness. Each test builds widgets on the shared GUIStage or components on new
 * GameObjects, advances time with Run, then checks a click count, sound events, an AudioSource,
 * Time.timeScale or the GUI.drawn record. Widgets added to the stage are removed again before the
 * asserts, because the stage is shared by every test.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using com.branevia.events;
using com.branevia.gui;
using com.branevia.screen;
using com.valnonex.mask;

namespace Game.Tests
{
    /// <summary>The game's own controls for other callers (JOBS.md J34): ScreenLock, SoundManager,
    /// GUIContainerMask.</summary>
    public class GameControlsCallsTests : EngineTest
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test starts with a fresh
        /// FrameworkManager object in the scene.
        /// </summary>
        public GameControlsCallsTests() { new GameObject("framework").AddComponent<FrameworkManager>(); }

        [Fact]
        public void ScreenLockHoldsBackTheMouseUntilUnlocked()
        {
            // The sprite spans x 100 to 200 and y 100 to 140, so the presses at (150, 120) land
            // inside it.
            var button = new GUISprite("button", Tex("button", 100, 40)) { x = 100, y = 100 };
            GUIStage.stage.AddChild(button);
            int clicks = 0;
            button.AddListener(GUIMouseEventType.CLICK, e => clicks++);
            ScreenLock.LOCKED = true;
            Press(150, 120);
            // The locked press is checked at once; it never turns into a click.
            Assert.Equal(0, clicks);
            ScreenLock.LOCKED = false;
            Press(150, 120);
            // The unlocked press needs a few frames before its click is counted.
            Run(0.1f);
            GUIStage.stage.RemoveChild(button);
            Assert.Equal(1, clicks);
        }

        [Fact]
        public void SoundManagerPlaysNamedClipsAndKeepsItsSoundsGoing()
        {
            // Called before any SoundManager has woken, it makes its own and steps the sound.
            typeof(SoundManager).GetField("hasInitialized", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false);
            // Registering under a name is what lets a Sound built with that name find its clip.
            SoundManager.RegisterAudio("bell", new AudioClip { name = "bell", length = 0.2f });
            var bell = new Sound("bell");
            bool rang = false;
            bell.AddListener(SoundEventType.COMPLETE, e => rang = true);
            bell.Play(0f);
            // 0.4 seconds is twice the clip's 0.2, so COMPLETE has fired by now.
            Run(0.4f);
            Assert.True(rang);
            Engine.BeginScene();
            // "siren" comes only through the manager's audioClipList, and "chime" is registered
            // afterwards; both are then found by name.
            new GameObject("sounds").AddComponent<SoundManager>().audioClipList = new[] { new AudioClip { name = "siren", length = 0.2f } };
            Engine.EndScene();
            SoundManager.RegisterAudio("chime", new AudioClip { name = "chime", length = 0.3f });
            SoundManager.Play("chime");
            var player = GameObject.Find("sounds").GetComponent<AudioSource>();
            // Playing by name through the manager records a one-shot on the AudioSource of the
            // "sounds" object.
            Assert.Equal("chime", player.oneShots[0].name);
            var seen = new List<string>();
            var siren = new Sound("siren") { autoDispose = true };
            var chime = new Sound("chime");
            siren.AddListener(SoundEventType.COMPLETE, e => seen.Add("siren"));
            chime.AddListener(SoundEventType.COMPLETE, e => seen.Add("chime"));
            siren.Play(0f);
            chime.Play(0f);
            Run(0.5f);
            // The siren (0.2 s) ends before the chime (0.3 s), so its COMPLETE comes first, and
            // both are done within 0.5 s.
            Assert.Equal(new[] { "siren", "chime" }, seen);
            chime.Play(0f);
            // RemoveAll stops the chime, which was started again and is still playing.
            SoundManager.RemoveAll();
            Assert.False(chime.content.isPlaying);
        }

        /// <summary>At 30 frames a second the time scale settles at a half.</summary>
        [Fact]
        public void TimeScaleFollowsTheRealFrameRate()
        {
            new GameObject("time").AddComponent<timeScaleManager>();
            // Six seconds lets the scale settle; the range allows 0.05 either side of a half.
            Run(6f);
            Assert.InRange(Time.timeScale, 0.45f, 0.55f);
        }

        [Fact]
        public void ContainerMaskShowsOnlyItsWindow()
        {
            var content = new GUIContainer("content");
            content.AddChild(new GUISprite("big", Tex("big", 300, 300)));
            var masked = new GUIContainerMask(content) { x = 200, y = 100 };
            masked.mask.maskWidth = 100;
            masked.mask.maskHeight = 50;
            GUIStage.stage.AddChild(masked);
            Run(0.1f);
            GUIStage.stage.RemoveChild(masked);
            // The 300 by 300 sprite is drawn clipped to the mask's 100 by 50 window at the mask's
            // own position (200, 100).
            Assert.Contains(GUI.drawn, d => d.what == "big" && d.rect == new Rect(200, 100, 100, 50));
        }
    }
}
