using System;
using System.Globalization;
using System.Text.RegularExpressions;
using Xunit;
using static Game.Tests.HostRun;

namespace Game.Tests
{
    /// <summary>Jobs J13 to J21, from the start, through the host's race scene.</summary>
    public class RaceTests
    {
        /// <summary>Where a screen shows a car: x, z and heading.</summary>
        static float[] Car(string screen, int id)
        {
            Match m = Regex.Match(screen, "  car " + id + " at (-?[\\d.]+),(-?[\\d.]+) facing (\\d+) degrees");
            Assert.True(m.Success, screen);
            return new[] { float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture), float.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture), float.Parse(m.Groups[3].Value) };
        }

        static float Radius(float[] car) { return (float)Math.Sqrt(car[0] * car[0] + car[1] * car[1]); }

        [Fact]
        public void J13_TheLightsCountDownAndOnlyThenTheCarsMove()
        {
            string[] s = Screens(Play(ToRace + "screen\nkey Accel1 1\nscreen\nwait 1\nscreen\nkey Accel1 1\nscreen\n"));
            Assert.Contains("image light_1", s[0]);
            Assert.Contains("image light_2", s[1]);
            Assert.Contains("image light_3", s[2]);
            Assert.Contains("image light_4", s[3]);
            Assert.Equal(Car(s[0], 1), Car(s[2], 1));
            Assert.Contains("text \"0:00:00\"", s[2]);
            Assert.NotEqual(Car(s[2], 1), Car(s[3], 1));
        }

        [Fact]
        public void J14_EachPlayerDrivesTheirCarWithTheirOwnButtons()
        {
            string[] s = Screens(Play(ToRace + Green + "screen\nkey Accel1 1.5\nscreen\nkey left1 0.5\nscreen\n"));
            Assert.NotEqual(Car(s[0], 1)[0], Car(s[1], 1)[0]);
            Assert.NotEqual(Car(s[1], 1)[2], Car(s[2], 1)[2]);

            s = Screens(Play(ToRace2 + Green + "screen\nkey Accel2 1.5\nscreen\n"));
            Assert.Equal(2, Regex.Matches(s[0], "text \"0/2\"").Count);
            Assert.Equal(Car(s[0], 1), Car(s[1], 1));
            Assert.NotEqual(Car(s[0], 2)[0], Car(s[1], 2)[0]);
        }

        [Fact]
        public void J15_TheOpponentsDriveRoundTheTrackOnTheirOwn()
        {
            string[] s = Screens(Play(ToRace + Green + "wait 10\nscreen\nwait 3\nscreen\nwait 3\nscreen\n"));
            foreach (int id in new[] { 2, 3, 4 })
                for (int i = 0; i < 3; i++)
                {
                    Assert.InRange(Radius(Car(s[i], id)), 5f, 13f);
                    if (i > 0) Assert.NotEqual(Car(s[i - 1], id), Car(s[i], id));
                }
            Assert.Contains("image place_4", s[2]);
        }
    
        /// <summary>Round the ring in three-second stretches, a screen after each.</summary>
        static string Stretches(int n, string keys = "Accel1 left1")
        {
            string script = "";
            for (int i = 0; i < n; i++) script += "key " + keys + " 3\nscreen\n";
            return script;
        }

        /// <summary>The first screen, from start on, that holds the text; -1 if none.</summary>
        static int First(string[] screens, string text, int start = 0)
        {
            for (int i = start; i < screens.Length; i++) if (screens[i].Contains(text)) return i;
            return -1;
        }

        [Fact]
        public void J16_LapsTimesPlacesAndBannersFollowTheRace()
        {
            string[] s;
            using (HostSession host = new HostSession())
            {
                host.Send(ToRace + Green);
                DriveToTheEnd(host);
                s = Screens(host.End());
            }
            int one = First(s, "text \"1/2\""), two = First(s, "text \"2/2\""), finish = First(s, "image finish");
            Assert.True(First(s, "text \"0/2\"") == 0 && one > 0 && two > one && finish > two);
            // The lap time starts again each lap, while the race time runs on.
            Assert.Matches("text \"0:0\\d:\\d\\d\" at 793,40", s[one]);
            Assert.DoesNotMatch("text \"0:0\\d:\\d\\d\" at 793,65", s[one]);
            Assert.True(First(s, "image last_lap", two) >= two);
            Assert.Matches("image place_[1-4] at 433,18", s[finish]);
            Assert.Contains("image text_fim_corrida", s[s.Length - 1]);

            // A turn round on the spot, then on against the race.
            s = Screens(Play(ToRace + Green + "wait 2\nkey Accel1 1\n" + string.Concat(System.Linq.Enumerable.Repeat("key Accel1 right1 0.6\nkey right1 0.4\n", 5))
                + "key Accel1 1\nscreen\nkey Accel1 1\nscreen\n"));
            int wrong = First(s, "image wrong_way at 300,270");
            Assert.True(wrong >= 0);
            // Back over the line the wrong way gains no lap.
            Assert.Contains("text \"0/2\"", s[wrong]);
        }

        [Fact]
        public void J17_ABoxGivesAnItemThatTheItemButtonUses()
        {
            string[] s;
            using (HostSession host = new HostSession())
            {
                host.Send(ToRace + Green);
                DriveToTheEnd(host, 1, 70);
                host.Send("key Accel1 item1 0.3\nscreen\n");
                s = Screens(host.End());
            }
            Assert.DoesNotContain("hud item2", s[0]);
            int got = First(s, "hud item2 item_");
            Assert.True(got > 0 && got < s.Length - 1);
            Assert.Matches("hud itemName item_name_[1-8]\n", s[got]);
            Assert.Contains("hud item2 item_", s[s.Length - 2]);
            Assert.DoesNotContain("hud item2", s[s.Length - 1]);
            Assert.Contains("hud itemAnim item_spin_out", s[s.Length - 1]);
            // The first item, a water puddle, is left where the car was.
            Match water = Regex.Match(s[s.Length - 1], "  water at (-?[\\d.]+),(-?[\\d.]+)");
            Assert.True(water.Success);
            float[] at = Car(s[s.Length - 2], 1);
            Assert.True(Math.Abs(float.Parse(water.Groups[1].Value, CultureInfo.InvariantCulture) - at[0]) < 2f && Math.Abs(float.Parse(water.Groups[2].Value, CultureInfo.InvariantCulture) - at[1]) < 2f);

            // From this start the first box gives the plasma ball: kept until a car is close
            // behind, then fired back (brake and item), it stops that car.
            int behind = 0;
            using (HostSession host = new HostSession())
            {
                string screen = host.Send(ToRace + Green + "wait 0.7\nscreen\n");
                for (int step = 0; step < 300 && behind == 0; step++)
                {
                    if (screen.Contains("hud item2 item_7")) behind = Behind(screen);
                    if (behind == 0) screen = host.Send("key Accel1" + Steer(screen, 1) + " 0.2\nscreen\n");
                }
                Assert.NotEqual(0, behind);
                s = Screens(host.Send("key Brake1 item1 0.1\nscreen\nwait 0.5\nscreen\n"));
            }
            Assert.DoesNotContain("hud item2", s[0]);
            float[] hit = Car(s[0], behind), later = Car(s[1], behind);
            Assert.True(Math.Abs(hit[0] - later[0]) + Math.Abs(hit[1] - later[1]) < 1f);
        }

        /// <summary>The car within 1.5 of car 1 and behind it, or 0.</summary>
        static int Behind(string screen)
        {
            float[] one = Car(screen, 1);
            double heading = one[2] * Math.PI / 180;
            for (int id = 2; id <= 4; id++)
            {
                float[] other = Car(screen, id);
                double x = other[0] - one[0], z = other[1] - one[1], d = Math.Sqrt(x * x + z * z);
                if (d < 1.5 && x * Math.Sin(heading) + z * Math.Cos(heading) < -0.7 * d) return id;
            }
            return 0;
        }

        [Fact]
        public void J18_CarsAndWallsDeflectAndOffTheRoadTheCarStartsAgainOnTheTrack()
        {
            // At the start the others pull away and bump the player's car, which moves with no key.
            string[] bump = Screens(Play(ToRace + "wait 2.4\nscreen\nwait 1.2\nscreen\n"));
            Assert.NotEqual(Car(bump[0], 1), Car(bump[1], 1));
            Assert.Contains("sound crash_", bump[1]);

            // Straight on into the outer wall, at an angle: it turns the car along the ring.
            string[] s = Screens(Play(ToRace + Green + "wait 2\nkey Accel1 right1 0.6\nscreen\n" + Stretches(9, "Accel1").Replace(" 3\n", " 0.3\n")));
            int hit = First(s, "sound crash_");
            Assert.InRange(hit, 2, 9);
            Assert.True(Car(s[hit - 1], 1)[2] == Car(s[0], 1)[2]);
            Assert.True(Car(s[hit + 1], 1)[2] < Car(s[0], 1)[2] - 30f);
            Assert.True(Radius(Car(s[hit + 1], 1)) < 13f);

            // Straight on from the start, through the gap in the wall onto the off-road zone.
            s = Screens(Play(ToRace + Green + "wait 2\n" + Stretches(1, "Accel1") + "key Accel1 0.5\nscreen\n"));
            Assert.True(Radius(Car(s[0], 1)) > 12f);
            Assert.InRange(Radius(Car(s[1], 1)), 8.5f, 9.5f);
            Assert.True(Car(s[1], 1)[2] < Car(s[0], 1)[2] - 30f);
        }

        [Fact]
        public void J19_TheCameraSwitchesAndTheHudAndSoundsFollowTheCar()
        {
            string[] s = Screens(Play(ToRace + Green + "screen\nkey Accel1 left1 2\nkey changeCam1 0.1\nscreen\n"));
            Assert.Contains("image cam_iso", s[0]);
            Assert.Contains("image cam_third", s[1]);
            Assert.Contains("hud gear2 gear_2_1", s[0]);
            Assert.Matches("hud gear2 gear_2_[2-5]", s[1]);
            Assert.NotEqual(Regex.Match(s[0], "hud needle2 at (-?\\d+)").Groups[1].Value, Regex.Match(s[1], "hud needle2 at (-?\\d+)").Groups[1].Value);
            // The player's engine (second model) is nearest the camera, so loudest.
            Assert.Contains("sound race_music_3 volume 1.00", s[0]);
            MatchCollection engines = Regex.Matches(s[0], "sound engine_(\\d) volume ([\\d.]+)");
            Assert.True(engines.Count > 1);
            string loudest = "";
            float most = -1;
            foreach (Match m in engines)
                if (float.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture) > most) { most = float.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture); loudest = m.Groups[1].Value; }
            Assert.Equal("2", loudest);
            // From behind the car its engine is still heard.
            Assert.Matches("sound engine_2 volume 0.[1-9]", s[1]);

            // The brake is heard while it is held, and no more once it is let go.
            s = Screens(Play(ToRace + Green + "key Accel1 3\nscreen\nkey Accel1 Brake1 0.5\nscreen\nkey Accel1 0.5\nscreen\n"));
            Assert.DoesNotContain("sound brake", s[0]);
            Assert.Contains("sound brake", s[1]);
            Assert.DoesNotContain("sound brake", s[2]);
        }

        [Fact]
        public void J20_TheRaceEndsWithTheResultsThenTheStandingsThenTheNextScene()
        {
            string o;
            using (HostSession host = new HostSession())
            {
                host.Send(ToRace + Green);
                DriveToTheEnd(host);
                host.Send("wait 2\nscreen\nkey Space 0.1\nwait 3\nscreen\nkey Space 0.1\nwait 4\n");
                o = host.End();
            }
            string[] s = Screens(o);
            string results = s[s.Length - 2], standings = s[s.Length - 1];
            Assert.Contains("image text_fim_corrida", results);
            Assert.Matches("text \"1\" .*\\n  text \"[0-9:]+\" .*\\n  text \"10 pts\"", results);
            Assert.Contains("image text_parcial_campeonato", standings);
            // Places by race time, 10, 8, 5 and 3 points.
            MatchCollection rows = Regex.Matches(standings, "text \"(\\d:\\d\\d:\\d\\d)\" at 470,\\d+ 62x20[^\\n]*\\n  text \"(\\d+) pts\"");
            Assert.Equal(4, rows.Count);
            string[] points = { "10", "8", "5", "3" };
            for (int i = 0; i < 4; i++)
            {
                Assert.Equal(points[i], rows[i].Groups[2].Value);
                if (i > 0) Assert.True(string.CompareOrdinal(rows[i - 1].Groups[1].Value, rows[i].Groups[1].Value) <= 0);
            }
            Assert.EndsWith("scene: interfacePosGame\n", o);
        }

        [Fact]
        public void J21_TheRaceIconsMuteGoFullScreenAndOpenTheExitDialog()
        {
            // Only the race's own icons are drawn and answer: where the menu's exit icon stood,
            // a click does nothing.
            string o = Play(ToRace + Green + "click 880 45\nwait 0.5\nclick 799 15\nscreen\nclick 831 15\nwait 0.5\nscreen\nclick 1243 15\nwait 1\nscreen\nclick 639 314\nwait 1\n");
            string[] s = Screens(o);
            Assert.Single(Regex.Matches(s[0], "image iconsInGame@96,0"));
            Assert.DoesNotContain("ExitGame", o);
            Assert.Contains("sound muted", s[0]);
            Assert.Contains("image iconsInGame@0,0 at 1166,10", s[1]);
            Assert.Contains("image sairCampeonato", s[2]);
            Assert.Matches("scene: interface\nweb: POST http://127.0.0.1:\\d+/Service1.asmx/getRanking lixo=1\n$", o);
        }
    }
}
