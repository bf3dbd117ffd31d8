/*
 * Lists auto-size modes in which ALL (3) equals WIDTH (1) combined bitwise with HEIGHT (2). CENTER
 * aliases WIDTH and CENTER_BOTTOM aliases ALL.
 */
namespace com.branevia.gui
{
	public enum TextFieldAutoSize
	{
		NONE    = 0,
		WIDTH   = 1,
		HEIGHT  = 2,
		ALL     = 3,
		// Short names the game uses.
		HORIZONTAL      = WIDTH,
		VERTICAL        = HEIGHT,
		BOTH_DIRECTIONS = ALL,
		CENTER          = WIDTH,
		CENTER_BOTTOM   = ALL,
	}
}
