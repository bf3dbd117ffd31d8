/*
 * Declares component states, an interface with a settable state, and component event ids starting
 * at 500.
 */
using UnityEngine;

public enum ComponentState
{
    NONE=0, ENABLED, DISABLED, TOGGLED, UNTOGGLED, OVER, OUT, DOWN, UP
}

public interface IComponent
{
    ComponentState state { get; set; }
}

public enum ComponentEventType 
{
    CHANGED = 500, UPDATE
}
