namespace com.branevia.events
{
	/// <summary>
	/// Hander used by basic classes.
	/// </summary>
	public delegate void BaseEventHandler(BaseEvent ev);
}
