/*
 * Lists replay states with implicit values starting at PLAY as 0, so an unset field reads as PLAY.
 */
namespace com.branevia.replay
{
	public enum ReplayState
	{
		PLAY,
		PAUSE,
		REC,
		IDLE,
		PLAY_END,
		REVERSE,
		REVERSE_END,
	}
}
