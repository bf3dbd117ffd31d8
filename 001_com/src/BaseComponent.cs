/*
 * Base GUI component that ties an enabled flag to a ComponentState and adds enum-typed wrappers
 * over the container's listener and dispatch calls. Setting enabled writes the state through the
 * virtual state property. The setter here turns mouseEnabled on for ENABLED and changes nothing
 * for DISABLED.
 */
using com.branevia.gui;
using com.branevia.events;

public class BaseComponent : GUIContainer, IComponent
{
    /// <summary>
    /// [global] Use 'state' to check component state, don't set, use 'enabled' instead.
    /// </summary>
    private ComponentState _state;
    
    private bool _enabled;

    /// <summary>
    /// Starts enabled by setting the field only, so state keeps its default until enabled is next
    /// assigned.
    /// </summary>
    public BaseComponent() : base("TBaseComponent") { _enabled = true; }
    
    public virtual ComponentState state
    {
        get { return _state; }

        set
        {
            _state = value;
            switch (value)
            {
                case ComponentState.ENABLED:
                    mouseEnabled = true;
                    break;
                case ComponentState.DISABLED:
                    break;
            }
        }
    }
    
    public bool enabled
    {
        get { return _enabled; }

        set
        {
            _enabled = value;
            state = value ? ComponentState.ENABLED : ComponentState.DISABLED;
        }
    }
	
	protected virtual void Resize()
	{
		
	}
	
    /// <summary>
    /// Casts the enum to int to reach the int-keyed overload on the container; Dispatch below does
    /// the same.
    /// </summary>
    public void AddListener(ComponentEventType p_type, GUIEventHandler p_callback) { AddListener((int)p_type, p_callback); }
    public void Dispatch(ComponentEventType p_type, params object[] p_args) { Dispatch((int)p_type, p_args); }
}
