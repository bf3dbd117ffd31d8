/*
 * Event from a WebNode; it stores its WebEventType both as the int code for BaseEvent and in type.
 */
using UnityEngine;
using com.branevia.net;

namespace com.branevia.events
{
    public class WebEvent : BaseEvent
    {
        public WebNode target;
        public WebEventType type;

        public WebEvent(WebEventType p_type, params object[] p_args) : base((int) p_type, p_args) { type = p_type; }
    }
}
