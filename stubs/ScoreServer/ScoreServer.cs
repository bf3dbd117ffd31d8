// Stands in for the game's web service (ranking and score registration): Service1.asmx on
// 127.0.0.1. RegisterPoints and RegisterPoints2User (DataSend) store each player's name, points
// and time under championship 1, 2 or 3 (standard, master, expert) in memory; getRanking
// (Ranking) answers them, most points first, as the XML the game reads.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace GameService
{
    public sealed class ScoreServer : IDisposable
    {
        sealed class Entry
        {
            public string name;
            public int points;
            public double time;
        }

        /// <summary>Championship 1, 2 and 3 in the order and under the names Ranking reads.</summary>
        static readonly string[] Championships = { "standard", "master", "expert" };
        static readonly UTF8Encoding Utf8 = new UTF8Encoding(false);

        readonly List<Entry>[] entries = { new List<Entry>(), new List<Entry>(), new List<Entry>() };
        readonly HttpListener listener = new HttpListener();
        readonly TextWriter log;

        ScoreServer(int port, TextWriter log)
        {
            this.log = log ?? TextWriter.Null;
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        /// <summary>Listens on 127.0.0.1:port and answers until disposed; log gets one line when it
        /// listens and one per request.</summary>
        public static ScoreServer Start(int port, TextWriter log = null)
        {
            ScoreServer server = new ScoreServer(port, log);
            server.listener.Start();
            server.log.WriteLine("ScoreServer listening on http://127.0.0.1:" + port + "/Service1.asmx/");
            Task.Run(server.Serve);
            return server;
        }

        public void Dispose() { listener.Close(); }

        async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = await listener.GetContextAsync(); }
                catch (Exception) { return; }
                try { Handle(context); }
                catch (Exception e)
                {
                    log.WriteLine("error: " + e.Message);
                    context.Response.Abort();
                }
            }
        }

        void Handle(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            string body;
            using (StreamReader reader = new StreamReader(request.InputStream, Utf8))
                body = reader.ReadToEnd();
            int code = 200;
            string reply = Answer(request.Url.AbsolutePath, ParseForm(body));
            if (reply == null)
            {
                code = 404;
                reply = "<error>unknown method</error>";
            }
            byte[] bytes = Utf8.GetBytes(reply);
            context.Response.StatusCode = code;
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
            log.WriteLine(request.HttpMethod + " " + request.Url.AbsolutePath + " " + body + " -> " + code + " " + reply);
        }

        static Dictionary<string, string> ParseForm(string body)
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            foreach (string pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                string key = eq < 0 ? pair : pair.Substring(0, eq);
                string value = eq < 0 ? "" : pair.Substring(eq + 1);
                form[Unescape(key)] = Unescape(value);
            }
            return form;
        }

        static string Unescape(string s) { return Uri.UnescapeDataString(s.Replace('+', ' ')); }

        /// <summary>The reply to one call, or null for an unknown path.</summary>
        string Answer(string path, Dictionary<string, string> form)
        {
            const string Base = "/Service1.asmx/";
            if (!path.StartsWith(Base, StringComparison.OrdinalIgnoreCase)) return null;
            switch (path.Substring(Base.Length).ToLowerInvariant())
            {
                case "getranking": return Ranking();
                case "registerpoints": return Register(form, "");
                case "registerpoints2user": return Register(form, "1", "2");
                default: return null;
            }
        }

        /// <summary>One user element per registration, most points first and, on equal points, the
        /// shorter time first: Ranking numbers the rows in document order.</summary>
        string Ranking()
        {
            XElement root = new XElement("ranking");
            lock (entries)
                for (int c = 0; c < Championships.Length; c++)
                    root.Add(new XElement(Championships[c],
                        entries[c].OrderByDescending(e => e.points).ThenBy(e => e.time).Select(e => new XElement("user",
                            new XAttribute("name", e.name),
                            new XAttribute("points", e.points.ToString(CultureInfo.InvariantCulture)),
                            new XAttribute("time", e.time.ToString("R", CultureInfo.InvariantCulture))))));
            return Document(root);
        }

        /// <summary>Each suffix names one player's fields (p_name, p_email, p_points, p_time, p_key
        /// followed by it); p_championship is shared. Nothing is stored unless every field is good.</summary>
        string Register(Dictionary<string, string> form, params string[] players)
        {
            List<string> required = new List<string>();
            foreach (string p in players)
                required.AddRange(new[] { "p_name" + p, "p_email" + p, "p_points" + p, "p_time" + p });
            required.Add("p_championship");
            foreach (string p in players) required.Add("p_key" + p);
            foreach (string f in required)
            {
                string value;
                if (!form.TryGetValue(f, out value) || value.Trim().Length == 0)
                    return Status("Campo obrigatório ausente: " + f);
            }
            int c;
            if (!int.TryParse(form["p_championship"], NumberStyles.Integer, CultureInfo.InvariantCulture, out c) || c < 1 || c > 3)
                return Status("Campeonato inválido: " + form["p_championship"]);
            List<Entry> found = new List<Entry>();
            foreach (string p in players)
            {
                Entry e = new Entry { name = form["p_name" + p] };
                if (!int.TryParse(form["p_points" + p], NumberStyles.Integer, CultureInfo.InvariantCulture, out e.points))
                    return Status("Pontos inválidos: p_points" + p);
                // DataSend sends the time with a decimal comma.
                if (!double.TryParse(form["p_time" + p].Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out e.time))
                    return Status("Tempo inválido: p_time" + p);
                found.Add(e);
            }
            lock (entries) entries[c - 1].AddRange(found);
            return Status(null);
        }

        /// <summary>DataSend reads the first status element and, unless it is 0, the first error
        /// element; both sit under one root so the reply is a well-formed document.</summary>
        static string Status(string error)
        {
            XElement root = new XElement("response", new XElement("status", error == null ? "0" : "1"));
            if (error != null) root.Add(new XElement("error", error));
            return Document(root);
        }

        static string Document(XElement root)
        {
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?>" + root.ToString(SaveOptions.DisableFormatting);
        }
    }
}
