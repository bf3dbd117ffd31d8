using System;
using System.Collections.Generic;
using com.branevia.gui;
using com.branevia.manager;
using com.branevia.motion.tween;
using GameService;
using Host;
using UnityEngine;
using Xunit;
using static Game.Tests.HostRun;

namespace Game.Tests
{
    /// <summary>Jobs J22 to J24: the scenes the race hands over to, played from the start. The scripts
    /// are host scripts; until the race scene exists, each "race A B C D" line ends the race with the
    /// cars A to D in that order, played by Main in place of the host. With the race in place, Race
    /// gives the script that drives it and the host plays them all.</summary>
    public class AfterRaceTests
    {
        static string Menu(bool two)
        {
            return Quality + (two ? TwoPlayers : OnePlayer) + Normal + "click 150 243\nwait 1\n" + Ok
                + (two ? "click 150 193\nwait 1\n" + Ok : "") + PlayRace;
        }

        static string Race(string order) { return "race " + order + "\n"; }

        /// <summary>Between races: play the track offered.</summary>
        const string Next = "wait 1.5\nclick 450 480\nwait 2\n";
        const string Exit = "click 873 38\nwait 1\n";

        /// <summary>The menu, four races ending in the same order, and the podium or game over skipped.</summary>
        static string Championship(bool two, string order)
        {
            return Menu(two) + Race(order) + Next + Race(order) + Next + Race(order) + Next + Race(order)
                + "wait 2.5\nscreen\nclick 760 450\nwait 1.5\nscreen\nwait 5\n";
        }

        [Fact]
        public void J22_TheNextTrackIsOfferedPickedAndPlayedAndTheDialogLeavesTheChampionship()
        {
            string o = Play(Menu(false) + Race("0 1 2 3") + "wait 1.5\nscreen\nclick 150 343\nwait 0.5\nclick 450 480\nwait 2\n"
                + Race("0 1 2 3") + "wait 1.5\n" + Exit + "screen\nclick 450 204\nwait 1\n");
            string offered = o.Substring(o.IndexOf("screen:"));
            Assert.Contains("image pista1_desactive", offered);
            Assert.Contains("image pista2_over", offered);
            Assert.Contains("image km_pista6", offered);
            Assert.Contains("scene: cena\nrace: 1 player(s), difficulty 2, track 8,", o);
            Assert.Contains("image sairCampeonato at 389,184", LastScreen(o));
            Assert.EndsWith("  sound BRIMERA Game Tela Selecao T30 Op01 250110 16Bit volume 0.50\nscene: interface\nweb: POST http://ranking.example/Service1.asmx/getRanking lixo=1\n", o);

            o = Play(Menu(false) + Race("0 1 2 3") + "wait 1.5\n" + Exit + "click 450 254\nwait 1\n");
            Assert.EndsWith("scene: interfacePosGame\nscene: loading\npage: callFlashFunction(flash_content, ExitGame())\n", o);
        }

        [Theory]
        [InlineData("0 1 2 3", "cena 2", "image posicao1 at 210,210 160x80")]
        [InlineData("3 2 1 0", "cenaGameOver", "image text_ultimo_lugar at 300,90 300x40")]
        public void J23_AfterTheFourthTrackThePodiumOrGameOverRunsThenTheScoreForm(string order, string scene, string shown)
        {
            string o = Play(Championship(false, order) + "screen\n");
            Assert.Contains("scene: " + scene + "\nscreen:", o);
            Assert.Contains(shown, o.Substring(o.IndexOf("screen:", o.IndexOf("scene: " + scene))));
            Assert.Contains("scene: interfacePosGame\nscreen:", o);
            Assert.Contains("image text_fim_jogo", LastScreen(o));
        }

        [Theory]
        [InlineData(false, "RegisterPoints p_name=Ana p_email=ana@example.com p_points=40 p_time=240 p_championship=2")]
        [InlineData(true, "RegisterPoints2User p_name1=Ana p_name2=Bia p_email1=ana@example.com p_email2=bia@example.com p_points1=40 p_points2=32 p_time1=240 p_time2=244 p_championship=2")]
        public void J24_TheScoreFormSendsTheEntriesAndTheMenuRanksThem(bool two, string sent)
        {
            int port;
            using (ScoreServer server = Server(out port))
            {
                string form = "click 450 224\ntype Ana\nclick 450 244\ntype ana@example.com\nclick 450 324\ntype Bia\nclick 450 344\ntype bia@example.com\n";
                if (!two) form = "click 450 194\ntype Ana\nclick 450 214\ntype ana@example.com\n";
                string o = Play(Championship(two, "0 1 2 3") + form + "click 450 480\nwait 0.5\nscreen\nwait 4\nclick 75 440\nwait 1.5\nscreen\n", server, port);
                Assert.Contains("web: POST http://127.0.0.1:" + port + "/Service1.asmx/" + sent + " ", o);
                int last = o.LastIndexOf("screen:");
                Assert.Contains("text \"Dados enviados com sucesso!\"", o.Substring(0, last));
                Assert.Contains("scene: interface\n", o.Substring(0, last));
                Assert.Matches("image text_master [^\\n]*\\n(.*\\n){2}  text \"1\" at .*\\n  text \"Ana\" at .*\\n  text \"40 pts\"", LastScreen(o));
            }
        }

        [Theory]
        [InlineData(false, 194, 214, "Preencha o nome", "Preencha o e-mail", "Email inválido")]
        [InlineData(true, 224, 244, "Preencha o nome do Player 1.", "Preencha o e-mail do Player 1.", "Email do Player1 inválido.")]
        public void ScoreForm_RefusesAnEmptyNameAnEmptyEmailAndAMalformedEmail(bool two, int name, int email, string noName, string noEmail, string badEmail)
        {
            string send = "click 450 480\nwait 0.5\nscreen\n";
            string o = Play(Championship(two, "0 1 2 3") + "click 450 " + name + "\n" + send + "click 450 " + name + "\ntype Ana\nclick 450 " + email + "\n" + send
                + "click 450 " + email + "\ntype ana@example\n" + send);
            string[] screens = o.Substring(o.LastIndexOf("scene: interfacePosGame")).Split("screen:");
            Assert.Contains("text \"" + noName + "\"", screens[1]);
            Assert.Contains("text \"" + noEmail + "\"", screens[2]);
            Assert.Contains("text \"" + badEmail + "\"", screens[3]);
            Assert.DoesNotContain("web: POST", o.Substring(o.IndexOf("scene: cena 2")));
        }

        [Fact]
        public void ScoreForm_QuitWithoutRegisteringGoesToTheMenu()
        {
            string o = Play(Championship(false, "0 1 2 3") + Exit + "screen\nclick 450 184\nwait 1\n");
            Assert.Contains("image sair_sem_registro at 369,164", LastScreen(o));
            Assert.EndsWith("  sound BRIMERA Game Tela Selecao T30 Op01 250110 16Bit volume 0.50\nscene: interface\nweb: POST http://ranking.example/Service1.asmx/getRanking lixo=1\n", o);
        }

        /// <summary>Until the race exists, this test program stands in for the host: it plays the
        /// script on its input as the host does and ends each race on a "race" line.</summary>
        public static void Main()
        {
            Player.Boot();
            string line;
            while ((line = Console.ReadLine()) != null)
                if (line.StartsWith("race ")) EndRace(Array.ConvertAll(line.Substring(5).Split(' '), int.Parse));
                else Player.Execute(line);
        }

        static string Play(string script, ScoreServer server = null, int port = 0)
        {
            string o = HostRun.Play(script, server, port, "Game.Tests.dll");
            Assert.DoesNotContain("exception:", o);
            return o;
        }

        /// <summary>What the race leaves, as Level (Awake, Start) and StartAndEndRace do: the track
        /// done, the loader hidden, the full-screen border gone, 10/8/5/3 points and 60 s plus one a
        /// place added to the cars in the order given, then the scene that follows.</summary>
        static void EndRace(int[] order)
        {
            if (Application.loadedLevelName != "cena") return;
            GameManager.ScreenControl = null;
            GameManager.ScreenControlPosGame = null;
            Level.N_PLAYERS = GameManager.users[1].isRealPlayer ? 2 : 1;
            Level.pudiumLevel = GameManager.Track - 1;
            GameManager.PistasConcluidas.Add(GameManager.Track);
            GameManager.Loader.Hide(true);
            GUIStage.stage.RemoveChild(GameManager.BorderFullScreen);
            GameManager.BorderFullScreen = null;
            int[] points = { 10, 8, 5, 3 };
            for (int place = 0; place < 4; place++)
            {
                GameManager.users[order[place]].AcumulatedPoints += points[place];
                GameManager.users[order[place]].timePistas += 60 + place;
            }
            EventManager.ClearAll();
            ByteTween.CancelAll();
            TimerManager.RemoveAll();
            if (GameManager.PistasConcluidas.Count < 4)
            {
                GameManager.Border = null;
                Application.LoadLevel("interfacePosGame");
                return;
            }
            List<CarUserManager> users = new List<CarUserManager>(GameManager.users);
            users.Sort(new CarUserManager(0, 0));
            for (int i = 0; i < 4; i++)
            {
                if (users[i].isRealPlayer && users[i].idPlayer == 0) HUDPodium.posPlayer1 = i;
                if (users[i].isRealPlayer && users[i].idPlayer == 1) HUDPodium.posPlayer2 = i;
            }
            Application.LoadLevel(Level.N_PLAYERS == 1 && HUDPodium.posPlayer1 == 3 ? "cenaGameOver" : "cena 2");
        }
    }
}
