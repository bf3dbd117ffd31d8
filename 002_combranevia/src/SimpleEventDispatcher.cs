/// <summary>
/// Keeps listeners in one multicast delegate; AddListener chains handlers, and Dispatch calls each
/// in turn, doing nothing when none exist.
/// </summary>
public class SimpleEventDispatcher<TEvent>
{
    public delegate void BasicHandler (TEvent ev, params object[] args); 

    public BasicHandler listeners;

    public void         AddListener(BasicHandler p_handler)
    {
        listeners += p_handler;
    }

    public void         Dispatch(TEvent ev, params object[] args)
    {
        if (listeners != null)
        {
            listeners(ev, args);
        }
    }
}
