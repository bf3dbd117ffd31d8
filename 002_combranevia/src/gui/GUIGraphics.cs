using System;
using UnityEngine;

namespace com.branevia.gui
{
	public class GUIGraphics
	{
		// The image is a white dot, seen GUI.Box which is always white
		public Texture2D _dot;



		// Constructor
		public GUIGraphics()
		{
			// Create a texture with one white pixel.
			_dot = new Texture2D(1, 1, TextureFormat.RGB24, false);
			// SetPixel only edits the CPU copy; Apply uploads it so the drawn texture is actually
			// white.
			_dot.SetPixel(0, 0, Color.white);
			_dot.Apply();
		}



		/// <summary>
		/// Draws a rotated, stretched one-pixel texture as a line from p_p0 to p_p1; p_alpha
		/// replaces the alpha of p_color.
		/// </summary>
		public void DrawLine(Vector2 p_p0, Vector2 p_p1, float p_thickness, Color p_color, float p_alpha)
		{
			// Calc the vector between the 2 points.
			Vector2 d = p_p1 - p_p0;
			// Coincident points give no direction to normalize or rotate by, so nothing is drawn.
			if (d.magnitude <= 0) return;

			// Backup GUI variable.
			Matrix4x4 backupMatrix = GUI.matrix;
			// Every GUI state changed below is saved here and restored at the end, so later GUI
			// calls are not rotated or tinted.
			Color backupBackgroundColor = GUI.backgroundColor;
			Color backupContentColor = GUI.contentColor;
			Color backupColor = GUI.color;


			// Normalize d to be between 0 and 1.
			d = d / d.magnitude;

			// Compute angle relative of at x and y mathf.
			float angle = (d.y > 0) ? Mathf.PI * 2 - Mathf.Acos(d.x) : Mathf.Acos(d.x);

			// Convert in degrees.
			angle = angle * Mathf.Rad2Deg;

			// Compute the distance between p0 and p1
			float distance = Vector2.Distance(p_p0, p_p1);


			// Compute graphical matrix.
			Matrix4x4 p;

			// Store position.
			Vector3 positionZGUI = (Vector3)GUI.matrix.GetRow(2);

			//  Make quaternion.
			Quaternion qRotation = Quaternion.AngleAxis(angle, Vector3.back);

			// Order matters: translate to p0, rotate, shift up half the thickness so the line is
			// centred on the path, then undo the p0 offset that the draw rect adds back.
			p = Matrix4x4.identity;
			p *= Matrix4x4.TRS((new Vector3(p_p0.x - positionZGUI.x, p_p0.y - positionZGUI.y)), Quaternion.identity, Vector3.one);
			p *= Matrix4x4.TRS(Vector3.zero, qRotation, Vector3.one);
			p *= Matrix4x4.TRS(new Vector3(0, -p_thickness * 0.5f), Quaternion.identity, Vector3.one);
			p *= Matrix4x4.TRS(new Vector3(-p_p0.x, -p_p0.y), Quaternion.identity, Vector3.one);

			// Apply to GUI interface.
			GUI.matrix *= p;
			// Apply alpha to line color.
			p_color.a = p_alpha;
			GUI.color = p_color;

			// Draw line now.
			GUI.DrawTexture(new Rect(p_p0.x, p_p0.y, distance, p_thickness), _dot, ScaleMode.StretchToFill, true);

			// restore GUI matrix and variable.
			GUI.backgroundColor = backupBackgroundColor;
			GUI.contentColor = backupContentColor;
			GUI.color = backupColor;
			// The matrix is restored last, after the colors, leaving GUI state as it was on entry.
			GUI.matrix = backupMatrix;
		}



	}
}
