/*
 * Defines an object with a Unity Transform that can be placed on a Catmull-Rom curve, given a
 * point and a ratio.
 */
using UnityEngine;
using com.branevia.math.spline;


namespace com.branevia.motion
{
	public interface ITrackeable
	{
		Transform	reference	{ get; set; }

		void		PlaceOnCurve( Vector3 p_point, float p_ratio, CatmullRom< Vector3 > p_curve );
	}
}
