using System;
using UnityEngine;
using com.branevia.system.collections.generic;

namespace com.branevia.math
{
	public class XMath
	{
		public static float random {
			get {
				return UnityEngine.Random.value;
			}
		}


		public static int RandomRange(int p_min, int p_max) {
			// Goes through the float Range and rounds down, so p_max is reached only when the float
			// result is exactly p_max.
			return (int)Math.Floor(UnityEngine.Random.Range((float)p_min, (float)p_max));
		}

		public static int RandomRange(uint p_min, uint p_max) {
			return (int)UnityEngine.Random.Range((float)p_min, (float)p_max);
		}

		public static string RandomRange(string p_min, string p_max) {
			// Picks a code point from the first character of each string, using the integer Range,
			// which excludes the upper one.
			return Char.ConvertFromUtf32(UnityEngine.Random.Range( Char.ConvertToUtf32(p_min, 0), Char.ConvertToUtf32(p_max, 0)));
		}

		public static float RandomRange(float p_min, float p_max) {
			return UnityEngine.Random.Range(p_min, p_max);
		}

		public static double RandomRange(double p_min, double p_max) {
			return UnityEngine.Random.Range((float)p_min, (float)p_max);
		}

		/// <summary>
		/// Each component uses its own random ratio, so results fill the box rather than lie on the
		/// diagonal.
		/// </summary>
		public static Vector2 RandomRange(Vector2 p_min, Vector2 p_max) {
			return new Vector2(
				Lerp(p_min.x, p_max.x, XMath.random), 
				Lerp(p_min.y, p_max.y, XMath.random)
			);
		}

		public static Vector3 RandomRange(Vector3 p_min, Vector3 p_max) {
			return new Vector3(
				Lerp(p_min.x, p_max.x, XMath.random), 
				Lerp(p_min.y, p_max.y, XMath.random), 
				Lerp(p_min.z, p_max.z, XMath.random)
			);			
		}

		public static Vector4 RandomRange(Vector4 p_min, Vector4 p_max) {
			return new Vector4(
				Lerp(p_min.x, p_max.x, XMath.random), 
				Lerp(p_min.y, p_max.y, XMath.random), 
				Lerp(p_min.z, p_max.z, XMath.random), 
				Lerp(p_min.w, p_max.w, XMath.random)
			);			
		}


		public static Quaternion RandomRange(Quaternion p_min, Quaternion p_max) {
			// Component-wise blend of two quaternions; the result is not normalized.
			return XMath.Lerp(p_min, p_max, XMath.random);
		}

		public static Rect RandomRange(Rect p_min, Rect p_max) {
			return XMath.Lerp(p_min, p_max, XMath.random);
		}

		public static Color RandomRange(Color p_min, Color p_max) {
			return new Color(
				Lerp(p_min.r, p_max.r, XMath.random), 
				Lerp(p_min.g, p_max.g, XMath.random), 
				Lerp(p_min.b, p_max.b, XMath.random), 
				Lerp(p_min.a, p_max.a, XMath.random)
			);			
		}
		
		public static Color RandomRange(XColor p_min, XColor p_max) {
			return new XColor(
				Lerp(p_min.r, p_max.r, XMath.random), 
				Lerp(p_min.g, p_max.g, XMath.random), 
				Lerp(p_min.b, p_max.b, XMath.random),
				Lerp(p_min.a, p_max.a, XMath.random)
			);			
		}
		
		
		/// <summary>
		/// Builds 0..p_length-1 then moves random items to the end p_length times; the random index
		/// comes from the integer Range(0, p_length), which excludes p_length.
		/// </summary>
		public static int[] RandomIndexList(int p_length) {
			XList<int> list = new XList<int>(p_length);
			for(int i = 0; i<p_length; i++) {
				list.Add(i);
			}
			
			for (int j = 0; j<p_length; j++) {
				int randIndex = UnityEngine.Random.Range(0, p_length);
				int tmp = list[randIndex];
				list.RemoveAt(randIndex);
				list.Add(tmp);
			}
			
			return list.ToArray();
		}
		
		public static float XZDistance(Vector3 p1, Vector3 p2) {
			Vector3 distV = p2 - p1;
			// Dropping y measures distance on the horizontal plane only.
			distV.y = 0;
			
			return distV.magnitude;
		}
		
		/// <summary>
		/// Remove axis Y from position.
		/// </summary>
		/// <param name='p'>
		/// Position;
		/// </param>
		public static Vector3 XZPosition(Vector3 p) {
			return new Vector3(p.x, 0, p.z);
		}
		
		public static Vector4 Abs(Vector4 v) {
			return new Vector4(
				Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z), Mathf.Abs(v.w)
			);
		}
		
		public static Vector3 Abs(Vector3 v) {
			return new Vector3(
				Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z)
			);
		}
		
		public static Vector2 Abs(Vector2 v) {
			return new Vector2(
				Mathf.Abs(v.x), Mathf.Abs(v.y)
			);
		}
		
		/// <summary>
		/// Lerp the specified v0, v1 and r.
		/// </summary>
		/// <param name='v0'>
		/// V0.
		/// </param>
		/// <param name='v1'>
		/// V1.
		/// </param>
		/// <param name='r'>
		/// R.
		/// </param>
		public static int Lerp(int v0, int v1, float r) { 
			// Result is truncated toward zero, e.g. Lerp(0, 3, 0.5f) gives 1.
			return (int)(v0 + (v1 - v0) * r);
		}
		
		
		/// <summary>
		/// Lerp the specified v0, v1 and r.
		/// </summary>
		/// <param name='v0'>
		/// V0.
		/// </param>
		/// <param name='v1'>
		/// V1.
		/// </param>
		/// <param name='r'>
		/// R.
		/// </param>
		public static uint Lerp(uint v0, uint v1, float r) { 
			// The difference is taken in float, so v1 < v0 does not wrap.
			return (uint)((float)v0 + ((float)v1 - (float)v0) * r);
		}
		
		
		/// <summary>
		/// Lerp the specified v0, v1 and r.
		/// </summary>
		/// <param name='v0'>
		/// V0.
		/// </param>
		/// <param name='v1'>
		/// V1.
		/// </param>
		/// <param name='r'>
		/// R.
		/// </param>
		public static float Lerp(float v0, float v1, float r) { 
			return v0 + (v1 - v0) * r;
		}
		
		
		/// <summary>
		/// Lerp the specified v0, v1 and r.
		/// </summary>
		/// <param name='v0'>
		/// V0.
		/// </param>
		/// <param name='v1'>
		/// V1.
		/// </param>
		/// <param name='r'>
		/// R.
		/// </param>
		public static double Lerp(double v0, double v1, float r) { 
			return v0 + (v1 - v0) * r;
		}
		
		
		/// <summary>
		/// Lerp the specified v0, v1 and r.
		/// </summary>
		/// <param name='v0'>
		/// V0.
		/// </param>
		/// <param name='v1'>
		/// V1.
		/// </param>
		/// <param name='r'>
		/// R.
		/// </param>
		public static Vector2 Lerp(Vector2 v0, Vector2 v1, float r) { 
			return v0 + (v1 - v0) * r;
		}
		
		
		/// <summary>
		/// Lerp the specified v0, v1 and r.
		/// </summary>
		/// <param name='v0'>
		/// V0.
		/// </param>
		/// <param name='v1'>
		/// V1.
		/// </param>
		/// <param name='r'>
		/// R.
		/// </param>
		public static Vector3 Lerp(Vector3 v0, Vector3 v1, float r) { 
			return v0 + (v1 - v0) * r;
		}
		
		
		/// <summary>
		/// Lerp the specified v0, v1 and r.
		/// </summary>
		/// <param name='v0'>
		/// V0.
		/// </param>
		/// <param name='v1'>
		/// V1.
		/// </param>
		/// <param name='r'>
		/// R.
		/// </param>
		public static Vector4 Lerp(Vector4 v0, Vector4 v1, float r) { 
			return v0 + (v1 - v0) * r;
		}
		
		
		/// <summary>
		/// Lerp the specified v0, v1 and r.
		/// </summary>
		/// <param name='v0'>
		/// V0.
		/// </param>
		/// <param name='v1'>
		/// V1.
		/// </param>
		/// <param name='r'>
		/// R.
		/// </param>
		public static Quaternion Lerp(Quaternion v0, Quaternion v1, float r) { 
			Vector4 qv0 = new Vector4(v0.x, v0.y, v0.z, v0.w);
			Vector4 qv1 = new Vector4(v1.x, v1.y, v1.z, v1.w);
			
			qv0 = qv0 + (qv1 - qv0) * r;
			
			return new Quaternion(qv0.x, qv0.y, qv0.z, qv0.w);
		}
		
		
		/// <summary>
		/// Lerp the specified v0, v1 and r.
		/// </summary>
		/// <param name='v0'>
		/// V0.
		/// </param>
		/// <param name='v1'>
		/// V1.
		/// </param>
		/// <param name='r'>
		/// R.
		/// </param>
		public static Color Lerp(Color v0, Color v1, float r) { 
			return v0 + (v1 - v0) * r;
		}
		
		
		/// <summary>
		/// Lerp the specified v0, v1 and r.
		/// </summary>
		/// <param name='v0'>
		/// V0.
		/// </param>
		/// <param name='v1'>
		/// V1.
		/// </param>
		/// <param name='r'>
		/// R.
		/// </param>
		public static XColor Lerp(XColor v0, XColor v1, float r) { 
			return v0 + (v1 - v0) * r;
		}
		
		
		/// <summary>
		/// Lerp the specified v0, v1 and r.
		/// </summary>
		/// <param name='v0'>
		/// V0.
		/// </param>
		/// <param name='v1'>
		/// V1.
		/// </param>
		/// <param name='r'>
		/// R.
		/// </param>
		public static Rect Lerp(Rect v0, Rect v1, float r) { 
			// Starts from a copy of v0 and replaces its four fields.
			Rect vr = v0;
			vr.x = Lerp(v0.x, v1.x, r);
			vr.y = Lerp(v0.y, v1.y, r);
			vr.width = Lerp(v0.width, v1.width, r);
			vr.height = Lerp(v0.height, v1.height, r);
			
			return vr;
		}
		
		
		/// <summary>
		/// Gets the distance of point to line in world space.
		/// </summary>
		/// <returns>
		/// Distance in world space.
		/// </returns>
		/// <param name='point'>
		/// Point position.
		/// </param>
		/// <param name='lineOrigin'>
		/// Line origin (position).
		/// </param>
		/// <param name='lineDirection'>
		/// Line Direction.
		/// </param>
		public static float PointLineDistance(Vector3 point, Vector3 lineOrigin, Vector3 lineDirection) {
			Vector3 ptVector = point - lineOrigin;
			float ptDistance = ptVector.magnitude;
			
			// Len is the projection on the line; the direction is normalized, so its length does
			// not matter.
			float Len = Vector3.Dot(ptVector, lineDirection.normalized);		
			
			// Pythagoras: hypotenuse to the point minus its projection gives the perpendicular
			// distance; rounding can leave a point on the line slightly below 0.
			return Mathf.Sqrt(Mathf.Max(0f, ptDistance * ptDistance - Len * Len));
		}
		
		
		/// <summary>
		/// Gets the distance of point to segment in world space.
		/// </summary>
		/// <returns>
		/// Distance in world space.
		/// </returns>
		/// <param name='point'>
		/// Point position.
		/// </param>
		/// <param name='start'>
		/// Start position.
		/// </param>
		/// <param name='end'>
		/// End position.
		/// </param>
		public static float PointSegmentDistance(Vector3 point, Vector3 start, Vector3 end) {
			Vector3 ptVector = point - start;
			Vector3 diffVector = end - start;
			float diffLength = diffVector.magnitude;
			diffVector = diffVector.normalized;
			
			// Check hypotenuse.
			float dotLength = Vector3.Dot(ptVector, diffVector);
			// Beyond either end the nearest point is that end, so the end distance is returned
			// instead of the perpendicular one.
			if (dotLength <= 0) return ptVector.magnitude;
			else
			if (dotLength >= diffLength) return (point - end).magnitude;
			
			float ptLength = ptVector.magnitude;
			return Mathf.Sqrt(ptLength * ptLength - dotLength * dotLength);
		}
		
		public static float PointSegmentDistanceSqr(Vector3 point, Vector3 start, Vector3 end) {
			float distance = PointSegmentDistance(point, start, end);
			return distance * distance;
		}
	}
	
	
	public class XMath<T>
	{ 
		/// <summary>
		/// Chooses behaviour by the type's short name; any type not listed yields default(T).
		/// </summary>
		public static T random {
			get {
				string typeName = typeof(T).Name;
				
				switch(typeName) {
				case "Single":
					return (T)(object)XMath.random;
				case "Double":
					return (T)(object)(double)XMath.random;
				case "Vector2":
					// Flattens a sphere direction onto XZ and maps it to x,y to get a 2D unit
					// direction.
					Vector3 v = UnityEngine.Random.onUnitSphere;
					v.y = 0;
					v.Normalize();
					return (T)(object)new Vector2(v.x, v.z);
				case "Vector3":
					return (T)(object)UnityEngine.Random.onUnitSphere;
				case "Vector4":
					// Four independent components, normalized to a random direction.
					Vector4 v4 = new Vector4(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f));
					v4.Normalize();
					
					return (T)(object)v4;
				case "Color":
					return (T)(object)new Color(XMath.random, XMath.random, XMath.random, 1);		
				case "XColor":
					return (T)(object)new XColor(XMath.random, XMath.random, XMath.random, 1);		
				case "Quaternion":
					return (T)(object)UnityEngine.Random.rotation;
				case "Rect":
					return (T)(object)new Rect(0, 0, XMath.random, XMath.random);
				}
				
				return default(T);
			}
		}
		
		
		
		/// <summary>
		/// Returns a random number between specified values.
		/// </summary>
		/// <returns>
		/// Number type of arguments.
		/// </returns>
		/// <param name='v0'>
		/// The minimum value.
		/// </param>
		/// <param name='v1'>
		/// The maximum value.
		/// </param>
		public static T RandomRange(T v0, T v1) {
			string typeName = typeof(T).Name;
			
			switch(typeName) {
			case "Int32":
				return (T)(object)XMath.RandomRange((int)(object)v0, (int)(object)v1);
			case "UInt32":
				return (T)(object)(uint)XMath.RandomRange((uint)(object)v0, (uint)(object)v1);
			case "String":
				return (T)(object)XMath.RandomRange((string)(object)v0, (string)(object)v1);
			case "Single":
				return (T)(object)XMath.RandomRange((float)(object)v0, (float)(object)v1);
			case "Double":
				return (T)(object)XMath.RandomRange((double)(object)v0, (double)(object)v1);
			case "Vector2":
				return (T)(object)XMath.RandomRange((Vector2)(object)v0, (Vector2)(object)v1);
			case "Vector3":
				return (T)(object)XMath.RandomRange((Vector3)(object)v0, (Vector3)(object)v1);
			case "Vector4":
				return (T)(object)XMath.RandomRange((Vector4)(object)v0, (Vector4)(object)v1);
			case "Color":
				return (T)(object)XMath.RandomRange((Color)(object)v0, (Color)(object)v1);
			case "XColor":
				return (T)(object)new XColor(XMath.RandomRange((XColor)(object)v0, (XColor)(object)v1));
			case "Quaternion":
				return (T)(object)XMath.RandomRange((Quaternion)(object)v0, (Quaternion)(object)v1);
			case "Rect":
				return (T)(object)XMath.RandomRange((Rect)(object)v0, (Rect)(object)v1);				
			}
			
			return default(T);
		}
		
		
		/// <summary>
		/// Performs a linear interpolation between v0 to v1. 
		/// </summary>
		/// <param name='v0'>
		/// v0 Value.
		/// </param>
		/// <param name='v1'>
		/// v1 Value.
		/// </param>
		/// <param name='r'>
		/// Ratio value between 0 and 1.
		/// </param>
		public static T Lerp(T v0, T v1, float r) {
			string typeName = typeof(T).Name;
			
			switch(typeName) {
			case "Int32":
				return (T)(object)XMath.Lerp((int)(object)v0, (int)(object)v1, r);
			case "UInt32":
				return (T)(object)XMath.Lerp((uint)(object)v0, (uint)(object)v1, r);
			case "Single":
				return (T)(object)XMath.Lerp((float)(object)v0, (float)(object)v1, r);
			case "Double":
				return (T)(object)XMath.Lerp((double)(object)v0, (double)(object)v1, r);
			case "Vector2":
				return (T)(object)XMath.Lerp((Vector2)(object)v0, (Vector2)(object)v1, r);
			case "Vector3":
				return (T)(object)XMath.Lerp((Vector3)(object)v0, (Vector3)(object)v1, r);
			case "Vector4":
				return (T)(object)XMath.Lerp((Vector4)(object)v0, (Vector4)(object)v1, r);
			case "Color":
				return (T)(object)XMath.Lerp((Color)(object)v0, (Color)(object)v1, r);
			case "XColor":
				return (T)(object)XMath.Lerp((XColor)(object)v0, (XColor)(object)v1, r);		
			case "Quaternion":
				return (T)(object)XMath.Lerp((Quaternion)(object)v0, (Quaternion)(object)v1, r);
			case "Rect":
				return (T)(object)XMath.Lerp((Rect)(object)v0, (Rect)(object)v1, r);		
			}
			
			return default(T);
		}
		
		
		/// <summary>
		/// Only vector types are handled; other types, numbers included, return default(T).
		/// </summary>
		public static T Abs(T v0) {
			switch(typeof(T).Name) {
			case "Vector2":
				return (T)(object)XMath.Abs((Vector2)(object)v0);
			case "Vector3":
				return (T)(object)XMath.Abs((Vector3)(object)v0);
			case "Vector4":
				return (T)(object)XMath.Abs((Vector4)(object)v0);
			}
			
			return default(T);
		}
	}

}
