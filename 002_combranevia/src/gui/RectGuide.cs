using System;
using System.Runtime.InteropServices;

namespace com.branevia.gui
{
	/// <summary>
	/// Used to create 9-slice scaling.<br/>
	/// see also <a href="http://en.wikipedia.org/wiki/9-slice_scaling">9-slice_scaling</a>.
	/// </summary>
	[Serializable]
	[StructLayout(LayoutKind.Sequential)]
	public struct RectGuide
	{
		/// <summary>
		/// The left slice.
		/// </summary>
		public int left;
		
		/// <summary>
		/// The right slice.
		/// </summary>
		public int right;
		
		/// <summary>
		/// The top slice.
		/// </summary>
		public int top;
		
		/// <summary>
		/// The bottom slice.
		/// </summary>
		public int bottom;
		
		
		/// <summary>
		/// Gets the zero.
		/// </summary>
		/// <value>
		/// The zero.
		/// </value>
		public static RectGuide zero { get { return new RectGuide(); } }
		
		
		/// <summary>
		/// Initializes a new instance of the <see cref="com.branevia.gui.RectGuide"/> struct.
		/// </summary>
		/// <param name='p_left'>
		/// The left slice.
		/// </param>
		/// <param name='p_right'>
		/// The right slice.
		/// </param>
		/// <param name='p_top'>
		/// The top slice.
		/// </param>
		/// <param name='p_bottom'>
		/// The bottom slice.
		/// </param>
		public RectGuide(int p_left, int p_right, int p_top, int p_bottom)
		{
			// Slice widths in pixels inset from each edge; the constructor does no range checks.
			left = p_left;
			right = p_right;
			top = p_top;
			bottom = p_bottom;
		}

	}
}
