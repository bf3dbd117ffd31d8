/*
 * Static shortcuts for web requests. Each creates a WebNode for a URL and registers one callback
 * for its COMPLETE, ERROR, PROGRESS, START and TIMEOUT events. It then starts a download, or an
 * upload of a form or of raw bytes, and returns the node so the caller can read the result or
 * cancel.
 */
using UnityEngine;

using com.branevia.events;


namespace com.branevia.net
{
    public class Web : object
    {
        static public WebNode   Load(string p_url, WebEventHandler p_callback, float p_time_out, int p_retries)
        {
            // The same handler gets all five event types, so it has to tell them apart by the
            // event's type.
            WebNode node = new WebNode(p_url);
            node.AddListener (WebEventType.COMPLETE, p_callback);
            node.AddListener (WebEventType.ERROR, p_callback);
            node.AddListener (WebEventType.PROGRESS, p_callback);
            node.AddListener (WebEventType.START, p_callback);
            node.AddListener (WebEventType.TIMEOUT, p_callback);
            node.Load (p_time_out, p_retries);
            return node;
        }
        static public WebNode   Load(string p_url, WebEventHandler p_callback)
        {
            // Without a given timeout, an extremely large one is used with no retries.
            return (Load(p_url, p_callback, 100000000f, 0));
        }



        static public WebNode   Send(WWWForm p_form, string p_url, WebEventHandler p_callback, float p_time_out, int p_retries)
        {
            WebNode node = new WebNode(p_url);
            node.AddListener (WebEventType.COMPLETE, p_callback);
            node.AddListener (WebEventType.ERROR, p_callback);
            node.AddListener (WebEventType.PROGRESS, p_callback);
            node.AddListener (WebEventType.START, p_callback);
            node.AddListener (WebEventType.TIMEOUT, p_callback);
            node.Send (p_time_out, p_retries, p_form);
            return node;
        }

        static public WebNode   Send(WWWForm p_form, string p_url, WebEventHandler p_callback)
        {
            // The short Send overloads pass an even larger timeout than Load's, again with zero
            // retries.
            return (Send(p_form, p_url, p_callback, 10000000000f, 0));
        }

        //-------------------
        static public WebNode   Send(byte[] p_data, string p_url, WebEventHandler p_callback, float p_time_out, int p_retries)
        {
            WebNode node = new WebNode(p_url);
            node.AddListener (WebEventType.COMPLETE, p_callback);
            node.AddListener (WebEventType.ERROR, p_callback);
            node.AddListener (WebEventType.PROGRESS, p_callback);
            node.AddListener (WebEventType.START, p_callback);
            node.AddListener (WebEventType.TIMEOUT, p_callback);
            // Goes to WebNode's byte overload of Send, which starts the timer before creating the
            // request.
            node.Send (p_time_out, p_retries, p_data);
            return node;
        }

        static public WebNode   Send(byte[] p_data, string p_url, WebEventHandler p_callback)
        {
            return (Send(p_data, p_url, p_callback, 10000000000f, 0));
        }
    }
}
