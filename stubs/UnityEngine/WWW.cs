// Stand-in for the Unity engine (UnityEngine): WWW and WWWForm over real HTTP. The setting
// GAME_SERVER (environment variable, such as http://127.0.0.1:8085) replaces the scheme, host
// and port of every address, so the game's own addresses reach a server on this machine.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// The request starts when the WWW is built, but isDone turns true only when the engine settles
    /// it at a later frame's start. Unity finishes it whenever the download ends.
    /// </summary>
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string name, string value) { fields.Add(new KeyValuePair<string, string>(name, value ?? "")); }
        public void AddField(string name, int value) { AddField(name, value.ToString()); }
        public byte[] data
        {
            get
            {
                List<string> parts = fields.ConvertAll(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value));
                return Encoding.UTF8.GetBytes(string.Join("&", parts));
            }
        }
    }

    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        static readonly List<WWW> running = new List<WWW>();
        /// <summary>Told of each request as it is sent: method, address, form fields.</summary>
        public static Action<string> onRequest;
        readonly Task<HttpResponseMessage> task;
        byte[] body;
        string failure;
        bool finished;

        public readonly string url;

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, WWWForm form) : this(url, form.data, form) { }
        public WWW(string url, byte[] postData) : this(url, postData, null) { }

        WWW(string url, byte[] postData, WWWForm form)
        {
            this.url = url;
            string address = Redirect(url);
            if (onRequest != null)
                onRequest((postData == null ? "GET " : "POST ") + address + (form == null ? "" : " " + string.Join(" ", form.fields.ConvertAll(f => f.Key + "=" + f.Value))));
            try
            {
                if (postData == null) task = client.GetAsync(address);
                else
                {
                    ByteArrayContent content = new ByteArrayContent(postData);
                    content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
                    task = client.PostAsync(address, content);
                }
                lock (running) running.Add(this);
            }
            catch (Exception e)
            {
                failure = e.Message;
                finished = true;
            }
        }

        static string Redirect(string url)
        {
            string server = Environment.GetEnvironmentVariable("GAME_SERVER");
            Uri u;
            if (string.IsNullOrEmpty(server) || !Uri.TryCreate(url, UriKind.Absolute, out u)) return url;
            return server.TrimEnd('/') + u.PathAndQuery;
        }

        /// <summary>The engine waits, at a frame's start, for the requests of earlier frames, so a
        /// request takes one frame or more whatever the machine's speed.</summary>
        internal static void Settle()
        {
            WWW[] all;
            lock (running) { all = running.ToArray(); running.Clear(); }
            foreach (WWW w in all) w.Finish();
        }

        void Finish()
        {
            if (finished) return;
            finished = true;
            try
            {
                HttpResponseMessage r = task.GetAwaiter().GetResult();
                body = r.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                if (!r.IsSuccessStatusCode) failure = (int)r.StatusCode + " " + r.ReasonPhrase;
            }
            catch (Exception e)
            {
                failure = e.GetBaseException().Message;
            }
        }

        public bool isDone { get { return finished; } }
        /// <summary>
        /// Progress jumps from 0 to 1, where Unity reports the fraction transferred.
        /// </summary>
        public float progress { get { return finished ? 1f : 0f; } }
        public float uploadProgress { get { return finished ? 1f : 0f; } }
        /// <summary>Downloaded assets are blank placeholders named by their address.</summary>
        public Texture2D texture { get { return new Texture2D(1, 1) { name = url }; } }
        public AudioClip audioClip { get { return new AudioClip { name = url }; } }
        public AudioClip oggVorbis { get { return audioClip; } }
        public MovieTexture movie { get { return new MovieTexture { name = url }; } }
        public AssetBundle assetBundle { get { return new AssetBundle { name = url }; } }
        public string error { get { return failure; } }
        public byte[] bytes { get { return body ?? new byte[0]; } }
        public string data { get { return Encoding.UTF8.GetString(bytes); } }
        public string text { get { return data; } }
        /// <summary>
        /// Dispose leaves the request running, where Unity aborts it.
        /// </summary>
        public void Dispose() { }
    }
}
