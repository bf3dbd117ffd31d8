/*
 * Lists four bitmap scale modes with explicit values 0 to 3, so the stored numbers stay fixed even
 * if members are reordered.
 */
namespace com.branevia.gui
{
	public enum BitmapScaleMode
	{
		Fill = 0,
		Pattern = 1,
		FitWidth = 2,
		FitHeight = 3,
	}
}
