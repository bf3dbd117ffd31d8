/*
 * Lists two blend modes with explicit values. DEFAULT is 0, so an unset BlendMode field reads as
 * DEFAULT.
 */
namespace com.branevia.gui
{
	public enum BlendMode
	{
		DEFAULT = 0,
		ADD = 1,
	}
}
