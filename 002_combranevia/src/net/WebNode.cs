/*
 * Wraps one Unity WWW request and turns its polling into events. Setup cancels any earlier request
 * and starts a Timer whose ticks call WWWTick; Load and Send then create the connection. On each
 * timer update, WWWTick checks for an error, raises START once and then PROGRESS whenever progress
 * grows, resetting the timer, and raises COMPLETE when the request is done. A timer completion
 * with no repeats left raises TIMEOUT and cancels. Getters read the finished response as text,
 * bytes, XML, media or an asset bundle.
 */
using UnityEngine;
using System;

using com.branevia.system;
using com.branevia.events;

namespace com.branevia.net
{
    public class WebNode : EventDispatcher<WebEventType, WebEventHandler>
    {

        //-------------------
        public WWW                  connection;

        //--------------------
        private Timer               _timer;
        /// <summary>
        /// Chooses whether ratio reports upload progress or download progress.
        /// </summary>
        protected bool              isUpload;
        private bool                firstProgress;
        /// <summary>
        /// The last progress value seen, used to detect growth between ticks.
        /// </summary>
        private float               lastRatio;
        private string              _url;




        public XML                  xml {
            get {
                try
                {
                    // Turns &gt; and &lt; back into angle brackets before parsing; any parse error
                    // is logged and null is returned.
                    return new XML (connection.data.Replace("&gt;", ">").Replace("&lt;", "<"));
                }
                catch (Exception ex) {
                    Debug.Log ("WebNode> Error " + ex);
                }
                return null;
            }
        }

        public AssetBundle          asset {
            get {
                return connection.assetBundle;
            }
        }

        public AudioClip            audio {
            get {
                return connection.audioClip;
            }
        }

        public AudioClip            oggVorbis {
            get {
                return connection.oggVorbis;
            }
        }

        public MovieTexture         movie {
            get {
                return connection.movie;
            }
        }

        public Texture2D            texture {
            get {
                return connection.texture;
            }
        }

        public string               text {
            get {
                return connection.data;
            }
        }

        public byte                 this[int pos] {
            get {
                return connection.bytes[pos];
            }
        }

        public int                  bytesTotal {
            get {
                // Reports 0 until the request is done.
                if (!connection.isDone) return 0;
                return connection.bytes.Length;

            }
        }

        public float                ratio {
            get {
                if (!connection.isDone) 
                {
                    if (!isUpload)
                    {
                        return connection.progress;
                    }
                    return connection.uploadProgress;
                }
                // A finished request reports 1.
                return 1f;
            }
        }


        public string               url {
            get {
                return _url;
            }
            set {
                _url = value;
            }
        }

        //-------------------
        public  WebNode(string p_url)
        {
            isUpload = false;
            _url = p_url;
        }

        public  void    Cancel()
        {
            // Either part may be missing: the timer before Setup, the connection before Load or
            // Send.
            if (_timer != null)  _timer.Stop();
            if (connection != null) connection.Dispose();
        }
        private void    Setup(float p_time_out, int p_retries, bool p_is_upload)
        {
            // Stops the previous timer and disposes the previous connection before a new request
            // starts.
            Cancel ();
            isUpload = p_is_upload;
            firstProgress = true;
            lastRatio = 0f;
            _timer = new Timer(p_time_out, p_retries);
            _timer.AddListener(TimerEventType.RESET, WWWTick);
            _timer.AddListener(TimerEventType.COMPLETE, WWWTick);
            _timer.AddListener(TimerEventType.UPDATE, WWWTick);
            _timer.Start();
        }

        //-------------------------
        // LOAD
        //-------------------------
        public  void    Load(float p_time_out, int p_retries)
        {
            // Setup runs before the connection exists; WWWTick returns early while connection is
            // null.
            Setup (p_time_out, p_retries, false);
            connection = new WWW (_url);
        }
        public  void    Load()
        {
            Load (999999f, 0);
        }
        //-------------------------
        // SEND
        //-------------------------
        public void    Send(float p_time_out, int p_retries, WWWForm p_form)
        {
            Setup(p_time_out, p_retries, true);
            connection = new WWW (_url, p_form);
        }
        public  void    Send(WWWForm p_form)
        {
            Send (9999999f, 0, p_form);
        }
        public  void    Send(float p_time_out, int p_retries, byte[] p_data)
        {
            Setup(p_time_out, p_retries, true);
            connection = new WWW (_url, p_data);
        }
        public  void    Send(byte[] p_data)
        {
            Send (9999999f, 0, p_data);
        }
        //-------------------------

        private void        Error()
        {
            // The error text is passed as the event argument; Cancel then stops the timer.
            Dispatch(WebEventType.ERROR, connection.error);
            Cancel();
        }

        private void        WWWTick(TimerEvent ev)
        {
            switch (ev.type)
            {
                case TimerEventType.COMPLETE:
                // A timer COMPLETE while repeat is above 0 is ignored; at 0 or below, TIMEOUT is
                // raised and the request cancelled.
                if (_timer.repeat <= 0)
                {
                    Dispatch(WebEventType.TIMEOUT);
                    Cancel();
                    return;
                }
                return;
                // Only UPDATE ticks reach the polling below.
                case TimerEventType.UPDATE:
                break;

                case TimerEventType.RESET:
                return;

                default:
                return;
            }
            if (connection == null) return;
            // A null or empty error string counts as no error.
            if (connection.error != null && connection.error != "")
            {
                Error();
                return;
            }

            float   progress = ratio;
            float   delta_p = (progress - lastRatio);
            // Each increase resets the timer; START is raised before the first PROGRESS.
            if (delta_p > 0)
            {
                lastRatio = progress;
                if (firstProgress)
                {
                    Dispatch(WebEventType.START);
                    firstProgress = false;
                }
                _timer.Reset();
                Dispatch(WebEventType.PROGRESS);
            }
            // Because ratio becomes 1 once done, the final tick usually raises PROGRESS and then
            // COMPLETE; e.g. from 0.4, the jump of 0.6 fires PROGRESS first.
            if (connection.isDone)
            {
                Dispatch(WebEventType.COMPLETE);
                _timer.Stop();
            }
        }
        public override void    Dispatch(WebEventType p_event, params object[] p_args)
        {
            // Wraps the type and arguments in a WebEvent whose target is this node.
            WebEvent    ev = new WebEvent (p_event, p_args);
            ev.target = this;
            base.Dispatch (ev);
        }
    }

}
