/*
 * Holds type-name strings for comparison against reflected names.
 */
using System;
using UnityEngine;

namespace com.branevia.system {
	public class TypeName {
		
        /// <summary>
        /// These match System.Type.Name, which gives runtime names rather than C# keywords, so
        /// float is "Single" and int is "Int32".
        /// </summary>
        public const string INT = "Int32";
        public const string UINT = "UInt32";
        public const string CHAR = "Char";
        public const string FLOAT = "Single";
        public const string DOUBLE = "Double";
        public const string VECTOR2 = "Vector2";
        public const string VECTOR3 = "Vector3";
        public const string VECTOR4 = "Vector4";
        public const string QUATERNION = "Quaternion";
        public const string COLOR = "Color";
        public const string XCOLOR = "XColor";
        public const string RECT = "Rect";
        public const string TEXTURE = "Texture";
        public const string GUICONTENT = "GUIContent";
        public const string TRANSFORM = "Transform";
        public const string STRING = "String";
        public const string KEYCODE = "KeyCode";
	}
}
