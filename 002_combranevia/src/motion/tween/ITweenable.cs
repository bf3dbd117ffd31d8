/*
 * Defines the callbacks a tweened object receives for each TweenNode stage. TweenOverlap also
 * receives the overlapping node and returns a bool.
 */
namespace com.branevia.motion.tween
{
	public interface ITweenable
	{
		void	TweenStart( TweenNode   p_node );
		void	TweenDelay( TweenNode   p_node );
		void	TweenAwake( TweenNode   p_node );
		void	TweenUpdate( TweenNode  p_node );
		void	TweenComplete( TweenNode   p_node );
		bool	TweenOverlap( TweenNode  p_node, TweenNode p_overlap );
		void	TweenCancel( TweenNode  p_node );
	}
}
