using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using GameService;

namespace Game.Tests
{
    /// <summary>Runs the start as a user does: the host program with a script on its input, and,
    /// when asked, the ScoreServer stand-in with GAME_SERVER pointing at it.</summary>
    public static class HostRun
    {
        public static string Play(string script, ScoreServer server = null, int port = 0, string program = "Host.dll")
        {
            ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + System.IO.Path.Combine(AppContext.BaseDirectory, program) + "\"")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                UseShellExecute = false,
            };
            start.Environment["GAME_SERVER"] = server == null ? "" : "http://127.0.0.1:" + port;
            using (Process p = Process.Start(start))
            {
                p.StandardInput.Write(script);
                p.StandardInput.Close();
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return output;
            }
        }

        public static ScoreServer Server(out int port)
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return ScoreServer.Start(port);
        }

        /// <summary>The menu's steps, each a few lines of script.</summary>
        public const string Quality = "wait 1.5\nclick 615 275\nwait 1.5\n";
        public const string OnePlayer = "click 320 270\nwait 1.5\n";
        public const string TwoPlayers = "click 580 270\nwait 1.5\n";
        public const string Normal = "click 450 275\nwait 1.5\n";
        public const string Ok = "click 450 480\nwait 2\n";
        public const string PlayRace = "click 450 480\nwait 2.5\n";

        /// <summary>The last screen printed: the lines after the last "screen:".</summary>
        public static string LastScreen(string output)
        {
            int i = output.LastIndexOf("screen:", StringComparison.Ordinal);
            return i < 0 ? "" : output.Substring(i);
        }
    }
}
