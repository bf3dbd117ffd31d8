/*
 * Lists text alignments with explicit values 6 to 8, and LEFT_BOTTOM shares LEFT's value. No
 * member is 0, so an unset field matches no name.
 */
namespace com.branevia.gui
{
	public enum TextFieldAligment
	{
		LEFT    = 0x6,
		CENTER  = 0x7,
		RIGHT   = 0x8,
		LEFT_BOTTOM = LEFT,
    }
}
