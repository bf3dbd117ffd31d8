/*
 * Declares a handler delegate for sound events and the kinds of sound event.
 */
using UnityEngine;
using com.branevia.events;

public delegate void SoundEventHandler(SoundEvent ev);

public enum SoundEventType
{
    PLAY, STOP, PAUSE, COMPLETE, REPEAT_COMPLETE,SEEK
}
