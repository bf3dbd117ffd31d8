/*
 * Wraps XmlDocument so reads can be chained. Each indexer returns a new XML whose content is
 * wrapped in a root element, so a lookup by tag can be followed by one by position. Implicit
 * conversions then turn the final node's text into bool, string, char, numbers, vectors or Color.
 * If parsing fails, the object is marked invalid and the exception message is kept as its text.
 * Count and the position indexer look only at the first element named root.
 */
using System;
using System.Xml;
using System.Globalization;
using com.branevia.manager;
using UnityEngine;

namespace com.branevia.system
{
    public class XML : XmlDocument
    {
		private string _xml;
        /// <summary>
        /// Set when LoadXml throws. Text and ToString then return the exception message kept in
        /// _xml.
        /// </summary>
        private bool isInvalid;

        public XML(string p_data)
        {
            isInvalid = false;
            _xml = p_data;
			try
			{
				LoadXml (_xml);
			}
			catch(Exception e)
			{
                isInvalid = true;
				_xml = e.Message;
			}
		}

		public int Count
		{
			get
			{
                if (isInvalid == true)
                {
                    return 0;
                }
				// Counts the child nodes of the first root element, which can include text and
				// comment nodes. A document with no root element throws here.
				return GetElementsByTagName("root").Item(0).ChildNodes.Count;
			}
		}

		public XML this[string tag]
		{
			get
			{
                // A tag starting with '@' reads an attribute of the first child node and returns
                // its value as a new XML, wrapped in <root> as the tag indexer does.
                if (tag[0] == '@' )
                {
                    return new XML("<root>" + ChildNodes[0].Attributes[tag.Remove(0, 1)].InnerXml + "</root>");
                }
                // GetElementsByTagName matches at any depth, so every matching element in the
                // document is joined, in document order, under the new root.
                XmlNodeList list = GetElementsByTagName(tag);
                int length = list.Count;
                string data = "";

                for (int i = 0; i < length; ++i)
                {
                    data += list[i].OuterXml;
                }
				
                return new XML("<root>" + data + "</root>");
			}
		}

		public XML this[int pos]
		{
			get
			{
                if (isInvalid == true)
                {
                    return new XML(Text);
                }
				return new XML(GetElementsByTagName("root").Item(0).ChildNodes[pos].OuterXml);
			}
		}

		public static implicit operator bool(XML v)
		{
            // Only "0" and "false", in any case, convert to false. Any other text, including empty
            // text, converts to true.
            return v.Text != "0" && v.Text.ToLower() != "false";
		}

		public static implicit operator string(XML v)
		{
			return v.Text;
		}

		public static implicit operator char(XML v)
		{
			return v.Text[0];
		}

		public static implicit operator float(XML v)
		{
			return float.Parse (v.Text, ApplicationManager.FloatInfo());
		}

		public static implicit operator int(XML v)
		{
			string s = v.Text;
            
            // Accepts 0x and # hex prefixes, so "#FF8000" and "0xFF8000" both give 16744448.
            // Anything else is parsed as decimal.
            if (s.Length >= 3 && s[0] == '0' && s[1].ToString().ToLower() == "x")
            {
				return int.Parse(s.Remove(0, 2), NumberStyles.AllowHexSpecifier);
			}
            if (s.Length >= 2 && s[0] == '#')
            {
				return int.Parse(s.Remove(0, 1), NumberStyles.AllowHexSpecifier);
			}
			return int.Parse (s);
		}

		public static implicit operator uint(XML v)
		{
			string s = v.Text;
			if (s.Length >= 3 && s[0] == '0' && s[1].ToString().ToLower() == "x")
			{
				return uint.Parse(s.Remove(0, 2), NumberStyles.AllowHexSpecifier);
			}
			if (s.Length >= 2 && s[0] == '#')
			{
				return uint.Parse(s.Remove(0, 1), NumberStyles.AllowHexSpecifier);
			}
			return uint.Parse (s);
		}

		public static implicit operator Vector2(XML v)
		{
			string[] s = v.Text.Split (',');
			if (s == null)
			{
				return Vector2.zero;
			}
			
			// The text needs at least two comma-separated parts, or IndexOutOfRangeException is
			// thrown. Vector3 and Vector4 likewise need three and four parts.
			float x = float.Parse(s[0] == null ? "0" : s[0], ApplicationManager.FloatInfo());
			float y = float.Parse(s[1] == null ? "0" : s[1], ApplicationManager.FloatInfo());
			
			return new Vector2 (x, y);
		}

		public static implicit operator Vector3(XML v)
		{
			string[] s = v.Text.Split (',');
			if (s == null)
			{
				return Vector3.zero;
			}
			
			float x = float.Parse(s[0] == null ? "0" : s[0], ApplicationManager.FloatInfo());
			float y = float.Parse(s[1] == null ? "0" : s[1], ApplicationManager.FloatInfo());
			float z = float.Parse(s[2] == null ? "0" : s[2], ApplicationManager.FloatInfo());
			
			return new Vector3 (x, y, z);
		}

		public static implicit operator Vector4(XML v)
		{
			string[] s = v.Text.Split (',');
			if (s == null)
			{
				return (Vector4)Vector3.zero;
			}
			
			float x = float.Parse(s[0] == null ? "0" : s[0], ApplicationManager.FloatInfo());
			float y = float.Parse(s[1] == null ? "0" : s[1], ApplicationManager.FloatInfo());
			float z = float.Parse(s[2] == null ? "0" : s[2], ApplicationManager.FloatInfo());
			float w = float.Parse(s[3] == null ? "0" : s[3], ApplicationManager.FloatInfo());
			
			return new Vector4 (x, y, z, w);
		}

		public static implicit operator Color(XML v)
		{
			string[] s = v.Text.Split (',');
			if (s == null)
			{
				return Color.black;
			}
			// A single value is read through the uint conversion as 0xRRGGBB with alpha 1, so
			// "#FF8000" gives (1, about 0.5, 0). Otherwise three or four comma-separated floats
			// give r, g, b and an optional alpha, which defaults to 1.
			if (s.Length == 1)
			{
				uint n = v;
				return new Color (
					(float)((n & 0x00FF0000) >> 16) / 255.0f, 
					(float)((n & 0x0000FF00) >> 08) / 255.0f, 
					(float)((n & 0x000000FF) >> 00) / 255.0f
				);
			}
			
			float r = float.Parse(s[0] == null ? "0" : s[0], ApplicationManager.FloatInfo());
			float g = float.Parse(s[1] == null ? "0" : s[1], ApplicationManager.FloatInfo());
			float b = float.Parse(s[2] == null ? "0" : s[2], ApplicationManager.FloatInfo());
			float a = 1;

			if (s.Length >= 4)
			{
				a = float.Parse(s[3] == null ? "1" : s[3], ApplicationManager.FloatInfo());
			}
			
			return new Color (r, g, b, a);
		}

		public string Text
		{
			get
			{
                if (isInvalid == false)
                {
                    return InnerText;
                }
                return _xml;
			}
		}

        public override string ToString()
        {
            if (isInvalid == true)
            {
                return _xml;
            }
            return InnerXml;
        }
    }
}
