/*
 * Declares a generic comparison callback that returns an int for two T values, the same shape as
 * System.Comparison<T>.
 */
namespace com.branevia.system.collections.generic
{
	public delegate int CompareHandler<T>( T a, T b );
}
