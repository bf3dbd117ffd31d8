namespace com.branevia.events
{
    //Event->Int; Callback->Delegate
    public class EventDispatcher : EventDispatcher<int, BaseEventHandler>
    {
    }
}
