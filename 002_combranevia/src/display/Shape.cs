/*
 * Declares Shape as an empty subclass of MonoObject, adding nothing.
 */
namespace com.branevia.display
{
	public class Shape : MonoObject
    {
	}
}
