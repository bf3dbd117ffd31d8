/*
 * Declares tween event stages and their handler signature. END, FINISH, FINISHED and
 * UPDATE_COMPLETE share COMPLETE's value, so a handler cannot tell them apart.
 */
namespace com.branevia.events
{
	public enum TweenEventType
	{
		CREATED,
		START,
		AWAKE,
		DELAY,
		UPDATE,
		PAUSE,
		UNPAUSE,
		CANCEL,
		COMPLETE,
		// Short names the game uses.
		END = COMPLETE,
		FINISH = COMPLETE,
		FINISHED = COMPLETE,
		UPDATE_COMPLETE = COMPLETE
	}

	public delegate void TweenEventHandler( TweenEvent ev );
}
