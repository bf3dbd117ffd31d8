using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using GameService;

namespace Game.Tests
{
    /// <summary>Runs the start as a user does: the host program with a script on its input, and,
    /// when asked, the ScoreServer stand-in with GAME_SERVER pointing at it.</summary>
    public static class HostRun
    {
        public static string Play(string script, ScoreServer server = null, int port = 0)
        {
            using (HostSession host = new HostSession(server, port))
            {
                host.Send(script);
                return host.End();
            }
        }

        /// <summary>Drives each player's car round the ring until the results show, as a player
        /// watching the screen does: accelerate, and steer towards the way round and back to the
        /// middle of the road (radius 9). Returns the last screen.</summary>
        public static string DriveToTheEnd(HostSession host, int players = 1, int steps = 600)
        {
            string screen = host.Send("screen\n");
            for (int step = 0; step < steps && !screen.Contains("image text_fim_corrida"); step++)
            {
                string keys = "";
                for (int id = 1; id <= players; id++) keys += " Accel" + id + Steer(screen, id);
                screen = host.Send("key" + keys + " 0.2\nscreen\n");
            }
            return screen;
        }

        public static string Steer(string screen, int id)
        {
            Match m = Regex.Match(screen, "  car " + id + " at (-?[\\d.]+),(-?[\\d.]+) facing (\\d+) degrees");
            double x = double.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture), z = double.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture);
            double round = Math.Atan2(x, -z), along = Math.Atan2(Math.Cos(round), Math.Sin(round)) * 180 / Math.PI;
            double r = Math.Sqrt(x * x + z * z), want = along - 12 * (r - 9), error = ((want - double.Parse(m.Groups[3].Value) + 540) % 360) - 180;
            return error < -5 ? " left" + id : error > 5 ? " right" + id : "";
        }

        public static ScoreServer Server(out int port)
        {
            port = FreePort();
            return ScoreServer.Start(port);
        }

        public static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>The menu's steps, each a few lines of script.</summary>
        public const string Quality = "wait 1.5\nclick 615 275\nwait 1.5\n";
        public const string OnePlayer = "click 320 270\nwait 1.5\n";
        public const string TwoPlayers = "click 580 270\nwait 1.5\n";
        public const string Normal = "click 450 275\nwait 1.5\n";
        public const string Ok = "click 450 480\nwait 2\n";
        public const string PlayRace = "click 450 480\nwait 2.5\n";

        /// <summary>From the start to the race: one player, the second car, the third track; the
        /// race scene has loaded and its lights are on red.</summary>
        public static readonly string ToRace = Quality + OnePlayer + Normal + "click 150 243\nwait 1\n" + Ok + "click 150 293\nwait 1\n" + PlayRace;
        /// <summary>The same with two players, player two on the first car.</summary>
        public static readonly string ToRace2 = Quality + TwoPlayers + Normal + "click 150 243\nwait 1\n" + Ok + "click 150 193\nwait 1\n" + Ok + "click 150 293\nwait 1\n" + PlayRace;
        /// <summary>Until the lights are green.</summary>
        public const string Green = "wait 4\n";

        /// <summary>The screens printed, each from its "screen:" line.</summary>
        public static string[] Screens(string output)
        {
            string[] parts = output.Split("screen:");
            string[] screens = new string[parts.Length - 1];
            for (int i = 1; i < parts.Length; i++) screens[i - 1] = "screen:" + parts[i];
            return screens;
        }

        /// <summary>The last screen printed: the lines after the last "screen:".</summary>
        public static string LastScreen(string output)
        {
            int i = output.LastIndexOf("screen:", StringComparison.Ordinal);
            return i < 0 ? "" : output.Substring(i);
        }
    }

    /// <summary>The host as a process, played a command at a time: each Send returns what its
    /// commands printed.</summary>
    public sealed class HostSession : IDisposable
    {
        readonly Process process;
        readonly StringBuilder output = new StringBuilder();

        public HostSession(ScoreServer server = null, int port = 0)
        {
            ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + System.IO.Path.Combine(AppContext.BaseDirectory, "Host.dll") + "\"")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                UseShellExecute = false,
            };
            // Without the service, the game's addresses lead to a port on this machine that no one
            // listens on.
            start.Environment["GAME_SERVER"] = "http://127.0.0.1:" + (server == null ? HostRun.FreePort() : port);
            process = Process.Start(start);
        }

        /// <summary>A command the host does not know is echoed back: it marks the end of the
        /// output of the commands before it.</summary>
        public string Send(string script)
        {
            process.StandardInput.Write(script + "mark\n");
            process.StandardInput.Flush();
            StringBuilder printed = new StringBuilder();
            string line;
            while ((line = process.StandardOutput.ReadLine()) != null && line != "unknown command: mark") printed.Append(line).Append('\n');
            output.Append(printed);
            return printed.ToString();
        }

        /// <summary>All it printed so far.</summary>
        public string Output { get { return output.ToString(); } }

        /// <summary>Closes the host's input and gives all it printed.</summary>
        public string End()
        {
            process.StandardInput.Close();
            output.Append(process.StandardOutput.ReadToEnd().Replace("\r", ""));
            process.WaitForExit();
            return output.ToString();
        }

        public void Dispose()
        {
            if (!process.HasExited) End();
            process.Dispose();
        }
    }
}
