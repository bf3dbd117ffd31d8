/*
 * Defines how to record a state snapshot as an object and how to play back two snapshots blended
 * by a float.
 */
namespace com.branevia.replay
{
	public interface IReplayable
	{
		object	ReplayREC();
		void	ReplayPLAY( object p_data, object p_data_next, float p_blend );
	}
}
