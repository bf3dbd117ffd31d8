/*
 * Runs the real host program through HostRun with scripts of clicks, waits and screen dumps, then
 * checks its printed output. The asserts look at "page:", "scene:", "race:" and "web:" lines and
 * at the images, texts and sounds each screen lists. The clicks hit fixed menu coordinates, and
 * the waits let each screen's fades finish before the next click or dump. The ranking test first
 * starts a ScoreServer on a free port, posts scores to it, then hands the same server and port to
 * the host so the ranking screen reads them.
 */
using System.Net.Http;
using System.Collections.Generic;
using GameService;
using Xunit;
using static Game.Tests.HostRun;

namespace Game.Tests
{
    /// <summary>Jobs J1 to J12, from the start, through the host's loading and menu scenes.</summary>
    public class MenuTests
    {
        [Fact]
        public void J01_LoadingReportsToThePageThenStartsTheMenuOnStartgame()
        {
            // Half a second is enough for loading to report its progress, report completion, then
            // switch to the interface scene, in that order.
            string o = Play("wait 0.5\n");
            Assert.Contains("page: callLoadProgress(flash_content, 1)\npage: callCompleted(flash_content)\nscene: interface", o);
        }

        [Fact]
        public void J02_ExitGoesBackToLoadingWhichTellsThePage()
        {
            // (873, 38) is the menu's exit icon; the output must end with the return to loading
            // and its ExitGame call, so nothing comes after them.
            string o = Play("wait 1.5\nclick 873 38\nwait 0.5\n");
            Assert.Contains("scene: interface\n", o);
            Assert.EndsWith("scene: loading\npage: callFlashFunction(flash_content, ExitGame())\n", o.Replace("\r", ""));
        }

        [Fact]
        public void J03_J04_J05_J07_J12_TheChoicesReachTheRace()
        {
            // Five screens are taken: 0.1 s after the quality click, during the car screen, during
            // the track screen, after a track is clicked, and after Play.
            string o = Play("wait 1.5\nclick 615 275\nwait 0.1\nscreen\nwait 1.4\n" + OnePlayer + "click 450 275\nwait 0.7\nscreen\nwait 0.8\n" + "click 150 243\nwait 1\n"
                + "click 450 480\nwait 0.8\nscreen\nwait 1.2\n" + "click 150 293\nwait 1\nscreen\nclick 450 480\nwait 1\nscreen\nwait 1.5\n");
            // The quality panel fades out before it hides; the car and the track screens each come
            // in through a fade from black.
            string[] s = Screens(o);
            Assert.Contains("image qualidade_media at 375,200 150x150 alpha", s[0]);
            Assert.Contains("image text_select_car", s[1]);
            Assert.Contains("image blackBackground", s[1]);
            Assert.Contains("image text_select_track", s[2]);
            Assert.Contains("image blackBackground", s[2]);
            // The track's km image shows on some screen before the last one, which is taken after
            // Play.
            int last = o.LastIndexOf("screen:");
            Assert.Contains("image km_pista7", o.Substring(0, last));
            Assert.Contains("image urbana_1 at 0,0 900x500", LastScreen(o));
            // Clicking (150, 243) and (150, 293) picks car 2 and track 7; Normal gives difficulty
            // 2, and the other cars fill the remaining slots in order 1, 3, 4.
            Assert.Contains("scene: cena\nrace: 1 player(s), difficulty 2, track 7, quality 3, cars 2 (player), 1, 3, 4", o);
        }

        [Fact]
        public void J06_EachPlayerPicksACarAndPlayerTwoCannotTakePlayerOnes()
        {
            // (290, 275) sets difficulty 1, and both players click (150, 343); the second click
            // cannot take player one's car 4, so player two picks car 1. No track is clicked, and
            // the race line reports track 1.
            string o = Play(Quality + TwoPlayers + "click 290 275\nwait 1.5\n" + "click 150 343\nwait 1\nscreen\n" + Ok
                + "screen\nclick 150 343\nwait 0.5\nclick 150 193\nwait 1\n" + Ok + PlayRace);
            // The first screen is player one's car screen, taken after its pick.
            string one = o.Substring(o.IndexOf("screen:"));
            Assert.Contains("image text_player_1", one);
            Assert.Contains("image barra_cheia", one);
            string two = LastScreen(o);
            Assert.Contains("image text_player_2", two);
            // For player two, the car player one took is drawn in its inactive form.
            Assert.Contains("image car_runner_desactive", two);
            Assert.Contains("race: 2 player(s), difficulty 1, track 1, quality 3, cars 4 (player), 1 (player), 2, 3", o);
        }

        [Fact]
        public void J08_BackUndoesOneStepAtATime()
        {
            // (846, 75) is Back: the first press returns to the difficulty screen, the second to
            // the number of players.
            string o = Play(Quality + OnePlayer + Normal + "click 846 75\nwait 1.5\nscreen\nclick 846 75\nwait 1.5\nscreen\n");
            int second = o.LastIndexOf("screen:");
            Assert.Contains("image text_selecione_dificuldade", o.Substring(0, second));
            Assert.Contains("image text_num_player", LastScreen(o));
            Assert.DoesNotContain("text_selecione_dificuldade", LastScreen(o));
        }

        [Fact]
        public void J09_HowToPlayOpensAndSwitchesTabs()
        {
            // A click while the screen is still changing is not taken, and the pointer left on the
            // button opens nothing.
            string o = Play("wait 1.5\nclick 615 275\nclick 830 440\nwait 1.5\nscreen\nclick 830 440\nwait 1.5\nscreen\nclick 115 50\nwait 1\nscreen\n");
            // The first screen, taken with the pointer still on the button, shows no How to Play
            // panel.
            Assert.DoesNotContain("como_jogar_tela", Screens(o)[0]);
            int second = o.LastIndexOf("screen:");
            Assert.Contains("image como_jogar_tela at 0,100 800x330", o.Substring(0, second));
            // (115, 50) switches tabs: the power-ups panel replaces the how-to-play one at the
            // same place and size.
            Assert.Contains("image power_ups_tela at 0,100 800x330", LastScreen(o));
            Assert.DoesNotContain("como_jogar_tela", LastScreen(o));
        }

        [Fact]
        public void J10_RankingShowsWhatTheServiceHasRegistered()
        {
            int port;
            using (ScoreServer server = Server(out port))
            using (HttpClient http = new HttpClient())
            {
                // Bruno is posted with 31 points and time "62,25"; P1 to P5 follow with 30 down to
                // 26 points and time "62,07".
                var form = new Dictionary<string, string> { { "p_name", "Bruno" }, { "p_email", "b@x.com" }, { "p_points", "31" }, { "p_time", "62,25" }, { "p_championship", "3" }, { "p_key", "k" } };
                for (int i = 0; i < 6; i++)
                {
                    if (i > 0) { form["p_name"] = "P" + i; form["p_points"] = (31 - i).ToString(); form["p_time"] = "62,07"; }
                    http.PostAsync("http://127.0.0.1:" + port + "/Service1.asmx/RegisterPoints", new FormUrlEncodedContent(form)).Wait();
                }
                // Four rows show; the down arrow, clicked with the pointer kept on it, scrolls to
                // rows 5 and 6, and the up arrow back to row 1.
                string o = Play("wait 1.5\nclick 75 440\nwait 1.5\nscreen\nclick 735 399\nwait 2\nscreen\nclick 765 399\nwait 2\nscreen\n", server, port);
                string[] s = Screens(o);
                // The ranking screen fetches its rows with a POST to getRanking at the given port.
                Assert.Contains("web: POST http://127.0.0.1:" + port + "/Service1.asmx/getRanking", o);
                // The first row is Bruno, with "31 pts" and the time "62,25" shown as "1:02:25".
                Assert.Matches("image text_expert at 644,[^\\n]*\\n(.*\\n){2}  text \"1\" at .*\\n  text \"Bruno\" at .*\\n  text \"31 pts\" .*\\n  text \"1:02:25\"", s[0]);
                Assert.Contains("text \"1:02:07\"", s[0]);
                // Four rows fit: row 5 is absent at first, rows 5 and 6 show after the down arrow,
                // and row 1 shows again after the up arrow.
                Assert.DoesNotContain("text \"5\" at 629", s[0]);
                Assert.Contains("text \"5\" at 629", s[1]);
                Assert.Contains("text \"6\" at 629", s[1]);
                Assert.DoesNotContain("text \"1\" at 629", s[1]);
                Assert.Contains("text \"1\" at 629", s[2]);
            }
        }

        [Fact]
        public void J11_IconsMuteAndToggleFullScreenAndTheMenuPlaysMusic()
        {
            // (809, 38) mutes and (841, 38) switches to full screen; the last screen shows both.
            string o = Play("wait 1.5\nscreen\nclick 809 38\nclick 841 38\nwait 0.5\nscreen\n");
            Assert.Contains("  sound BRIMERA Game Tela Selecao T30 Op01 250110 16Bit volume 0.50\n", o);
            string s = LastScreen(o);
            Assert.Contains("  sound muted", s);
            Assert.Contains("image iconsInGame@0,0", s);
            Assert.Contains("image border_fullscreen at 0,0 1280x720", s);
            // In 1280 by 720 the 900 by 500 background is centred: (1280 - 900) / 2 = 190 and (720
            // - 500) / 2 = 110.
            Assert.Contains("image back1_2 at 190,110 900x500", s);
        }
    }
}
