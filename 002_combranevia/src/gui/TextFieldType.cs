/*
 * Lists text field kinds with values 0 to 3. OUTPUT shares DYNAMIC's value, which is also the
 * default.
 */
namespace com.branevia.gui
{
	public enum TextFieldType
	{
		DYNAMIC     = 0,
		SELECTABLE  = 1,
		INPUT       = 2,
		PASSWORD    = 3,
		OUTPUT      = DYNAMIC
	}
}
