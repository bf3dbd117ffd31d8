/*
 * Declares four activity values, implicitly numbered 0 to 3 in declaration order.
 */
namespace com.branevia.display
{
	public enum ActivityState { VISIBLE, INVISIBLE, ENABLED, DISABLED }
}
