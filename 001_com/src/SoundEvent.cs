/*
 * Carries a sound's event type, its arguments and the Sound raising it.
 */
using com.branevia.events;

public class SoundEvent : BaseEvent
{
	public Sound target;
	public SoundEventType type;

	public SoundEvent(SoundEventType p_type, params object[] p_args) : base((int)p_type, p_args)
	{
		type = p_type;
	}
}
