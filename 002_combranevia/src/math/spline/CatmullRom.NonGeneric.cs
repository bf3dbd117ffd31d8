/*
 * Declares an empty non-generic CatmullRom class with only a parameterless constructor.
 */
using UnityEngine;


namespace com.branevia.math.spline
{
	class CatmullRom
	{
		public CatmullRom()
		{
		}
    }
}
