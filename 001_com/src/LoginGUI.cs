/*
 * Declares only a delegate type for external events that carry an event name and an array of
 * string data.
 */
using UnityEngine;
using com.branevia.gui;
using com.branevia.motion.tween;
using com.branevia.motion.tween.transition;
using com.branevia.events;
using com.branevia.net;
using System.Security.Cryptography;
using com.valnonex.buttons;

public delegate void ExternalEventListener(string p_evt, string[] p_data);
