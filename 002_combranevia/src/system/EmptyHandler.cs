/*
 * Declares a callback that takes no parameters and returns no value.
 */
namespace com.branevia.system
{
	public delegate void EmptyHandler();
}
