/*
 * These tests play the game through a HostSession, sending it scripts of waits, clicks, key
 * presses, typing and screen dumps. They then check the transcript it returns for scene changes,
 * web requests and what each screen showed. Race, Championship and the Next and Exit scripts are
 * chained, so every step assumes the screen the one before left, and each click point is a button
 * on that screen. End closes the session and fails the test on any exception line. The score-form
 * theory runs against a ScoreServer on a local port so that the send succeeds; the game-over test
 * has no server, so its send is refused.
 */
using System.Text.RegularExpressions;
using GameService;
using Xunit;
using static Game.Tests.HostRun;

namespace Game.Tests
{
    /// <summary>Jobs J22 to J24: the scenes the race hands over to, played from the start with real
    /// races.</summary>
    public class AfterRaceTests
    {
        /// <summary>Between races: play the track offered.</summary>
        const string Next = "wait 1.5\nclick 450 480\nwait 2\n";
        const string Exit = "click 873 38\nwait 1\n";

        /// <summary>A race driven to its end, then its results and standings skipped with a key. Last:
        /// the player sets off once the others are home.</summary>
        static void Race(HostSession host, int players = 1, bool last = false)
        {
            host.Send(last ? "wait 40\n" : Green);
            DriveToTheEnd(host, players);
            host.Send("wait 1.5\nkey Space 0.1\nwait 3.5\nkey Space 0.1\nwait 4\n");
        }

        /// <summary>Four races; then, once the podium or the game over has loaded, a look at it, and
        /// on with its button to the score form.</summary>
        static void Championship(HostSession host, int players, bool last)
        {
            host.Send(players == 2 ? ToRace2 : ToRace);
            for (int i = 0; i < 4; i++)
            {
                if (i > 0) host.Send(Next);
                Race(host, players, last);
            }
            // This polls up to 40 half-second waits, 20 s in all, until the podium (cena 2) or the
            // game over appears in the transcript. If neither appears, the script goes on and the
            // later asserts fail.
            for (int i = 0; i < 40 && !Regex.IsMatch(host.Output, "scene: (cena 2|cenaGameOver)"); i++) host.Send("wait 0.5\n");
            // Both dumps come after the click on the scene's button, 6 s apart. Callers read them
            // as the fourth- and third-last screens in the game-over test, and as s[after] and
            // s[after + 1] in the theory.
            host.Send("wait 2.5\nclick 760 450\nwait 1.5\nscreen\nwait 6\nscreen\n");
        }

        static string End(HostSession host)
        {
            string o = host.End();
            Assert.DoesNotContain("exception:", o);
            return o;
        }

        [Fact]
        public void J22_TheNextTrackIsOfferedPickedAndPlayedAndTheDialogLeavesTheChampionship()
        {
            string o;
            using (HostSession host = new HostSession())
            {
                host.Send(ToRace);
                Race(host);
                // The dump here is the first after the interfacePosGame scene line, which is the
                // screen the asserts on the offered tracks read. The race this click sequence
                // starts is asserted to be track 8.
                host.Send("wait 1.5\nscreen\nclick 150 343\nwait 0.5\nclick 450 480\nwait 2\n");
                Race(host);
                // Exit opens the leave dialog, and the dump shows it with sairCampeonato. Clicking
                // 450 204 confirms, ending at the menu scene, whose ranking request must close the
                // transcript.
                host.Send("wait 1.5\n" + Exit + "screen\nclick 450 204\nwait 1\n");
                o = End(host);
            }
            string offered = Screens(o.Substring(o.IndexOf("scene: interfacePosGame")))[0];
            Assert.Contains("image pista3_desactive", offered);
            Assert.Contains("image pista1_over", offered);
            Assert.Contains("image km_pista5", offered);
            Assert.Contains("scene: cena\nrace: 1 player(s), difficulty 2, track 8,", o);
            Assert.Contains("image sairCampeonato at 389,184", LastScreen(o));
            Assert.Matches("scene: interface\nweb: POST http://127.0.0.1:\\d+/Service1.asmx/getRanking lixo=1\n$", o);

            using (HostSession host = new HostSession())
            {
                host.Send(ToRace);
                Race(host);
                // Clicking 450 254 instead ends in the loading scene with an ExitGame page call as
                // the last output.
                host.Send("wait 1.5\n" + Exit + "click 450 254\nwait 1\n");
                o = End(host);
            }
            Assert.EndsWith("scene: interfacePosGame\nscene: loading\npage: callFlashFunction(flash_content, ExitGame())\n", o);
        }

        [Fact]
        public void J23_J24_PlayerOneLastGetsTheGameOverThenLeavesTheFormWithoutRegistering()
        {
            string o;
            using (HostSession host = new HostSession())
            {
                Championship(host, 1, true);
                // With no service to answer, the send fails and says why.
                host.Send("click 450 194\ntype Ana\nclick 450 214\ntype ana@example.com\nclick 450 480\nwait 0.5\nscreen\n");
                // The dump shows the sair_sem_registro button, and 450 184 leaves the form without
                // registering.
                host.Send(Exit + "screen\nclick 450 184\nwait 1\n");
                o = End(host);
            }
            string[] s = Screens(o);
            Assert.Contains("scene: cenaGameOver\n", o);
            Assert.Contains("image text_ultimo_lugar at 300,90 300x40", s[s.Length - 4]);
            Assert.Contains("image text_fim_jogo", s[s.Length - 3]);
            Assert.Contains("text \"Connection refused", s[s.Length - 2]);
            Assert.Contains("image sair_sem_registro at 369,164", s[s.Length - 1]);
            Assert.Matches("scene: interface\nweb: POST http://127.0.0.1:\\d+/Service1.asmx/getRanking lixo=1\n$", o);
        }

        /// <summary>After the game over for one player, or the podium for two, the form refuses an
        /// empty name, an empty e-mail and a malformed one, then sends good entries; the service's
        /// answer shows, the menu returns and its ranking lists them.</summary>
        [Theory]
        [InlineData(1, 194, 214, "image text_ultimo_lugar", "Preencha o nome", "Preencha o e-mail", "Email inválido")]
        [InlineData(2, 224, 244, "image posicao", "Preencha o nome do Player 1.", "Preencha o e-mail do Player 1.", "Email do Player1 inválido.")]
        public void J23_J24_TheScoreFormChecksThenSendsTheEntriesAndTheMenuRanksThem(int players, int name, int email, string shown, string noName, string noEmail, string badEmail)
        {
            int port;
            string o;
            using (ScoreServer server = Server(out port))
            using (HostSession host = new HostSession(server, port))
            {
                Championship(host, players, players == 1);
                string send = "click 450 480\nwait 0.5\nscreen\n";
                // Send is clicked first with both fields empty, then with only the name typed,
                // then with the malformed ana@example. Finally .com is appended so the address is
                // valid. Each send is followed by a screen dump.
                string form = "click 450 " + name + "\n" + send + "click 450 " + name + "\ntype Ana\nclick 450 " + email + "\n" + send
                    + "click 450 " + email + "\ntype ana@example\n" + send + "click 450 " + email + "\ntype .com\n";
                // For two players, player two's fields at 324 and 344 are filled only before the
                // last send, so only player one's error messages are checked.
                if (players == 2) form += "click 450 324\ntype Bia\nclick 450 344\ntype bia@example.com\n";
                host.Send(form + send + "wait 4\nclick 75 440\nwait 1.5\nscreen\n");
                o = End(host);
            }
            string[] s = Screens(o);
            // after indexes the first of the championship's two screens. The form adds four more
            // and the menu one, so the championship's first screen sits 7 from the end.
            int after = s.Length - 7;
            Assert.Contains(players == 1 ? "scene: cenaGameOver\n" : "scene: cena 2\n", o);
            Assert.Contains(shown, s[after]);
            Assert.Contains("image text_fim_jogo", s[after + 1]);
            Assert.Contains("text \"" + noName + "\"", s[after + 2]);
            Assert.Contains("text \"" + noEmail + "\"", s[after + 3]);
            Assert.Contains("text \"" + badEmail + "\"", s[after + 4]);
            Assert.Contains("text \"Dados enviados com sucesso!\"", s[after + 5]);
            // Group 1 captures player one's points from the request, which must reappear on the
            // ranking screen as that number followed by pts.
            Match sent = Regex.Match(o, players == 2
                ? "web: POST http://127.0.0.1:" + port + "/Service1.asmx/RegisterPoints2User p_name1=Ana p_name2=Bia p_email1=ana@example.com p_email2=bia@example.com p_points1=(\\d+) p_points2=\\d+ p_time1=[\\d,]+ p_time2=[\\d,]+ p_championship=2 "
                : "web: POST http://127.0.0.1:" + port + "/Service1.asmx/RegisterPoints p_name=Ana p_email=ana@example.com p_points=(\\d+) p_time=[\\d,]+ p_championship=2 ");
            Assert.True(sent.Success, o);
            Assert.Matches("image text_master [^\\n]*\\n(.*\\n){2}  text \"\\d\" at .*\\n  text \"(Ana|Bia)\" at [^\\n]*\\n  text \"\\d+ pts\"", s[after + 6]);
            Assert.Contains("text \"" + sent.Groups[1].Value + " pts\"", s[after + 6]);
        }
    }
}
