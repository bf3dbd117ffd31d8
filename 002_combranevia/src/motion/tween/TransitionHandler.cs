/*
 * Declares a transition function that maps one float input to one float output.
 */
namespace com.branevia.motion.tween
{
	public delegate float TransitionHandler( float r );
}
