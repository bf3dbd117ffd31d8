/*
 * Represents an RGBA color as four float channels, nominally 0..1. Byte views and packed
 * 0xAARRGGBB views are computed from those channels, and the type converts to and from Unity's
 * Color, Vector3 and Vector4. Arithmetic operators convert to Color, apply Unity's componentwise
 * operators, and wrap the result. Equality and hashing both use the packed ARGB value, so two
 * colors are equal when their channels truncate to the same bytes. Named colors, Lerp and Gradient
 * build new values through the float constructors.
 */
using UnityEngine;

namespace com.branevia.math
{
	public struct XColor
	{
        #region Properties
        public float r;
        public float g;
        public float b;
        public float a;

        /// <summary>
        /// Byte views truncate: r = 0.5 gives 0.5 * 255 = 127.5, which reads as 127. Setting
        /// multiplies by 1/255, so 255 maps back to 1.
        /// </summary>
        public byte hexR { get { return (byte)(r * 255); } set { r = value * (1f / 255f); } }
        public byte hexG { get { return (byte)(g * 255); } set { g = value * (1f / 255f); } }
        public byte hexB { get { return (byte)(b * 255); } set { b = value * (1f / 255f); } }
        public byte hexA { get { return (byte)(a * 255); } set { a = value * (1f / 255f); } }

        public uint hexRGB
        {
            // Alpha is forced to 0xFF whatever a is. For example, pure red gives 0xFFFF0000.
            get { return 0xff000000 | (uint)hexR << 16 | (uint)hexG << 8 | (uint)hexB; }
            // The setter ignores the top byte and leaves a unchanged.
            set { hexR = (byte)(value >> 16 & 0xff); hexG = (byte)(value >> 8 & 0xff); hexB = (byte)(value & 0xff); }
        }

        public uint hexARGB
        {
            // Packed as 0xAARRGGBB: alpha in bits 24..31, red in 16..23, green in 8..15, blue in
            // 0..7.
            get { return (uint)hexA << 24 | (uint)hexR << 16 | (uint)hexG << 8 | (uint)hexB; }
            set { hexA = (byte)(value >> 24 & 0xff); hexR = (byte)(value >> 16 & 0xff); hexG = (byte)(value >> 8 & 0xff); hexB = (byte)(value & 0xff); }
        }

        public XColor inverseRGB
        {
            // The three-argument constructor sets alpha to 1, so the inverse is opaque whatever a
            // was.
            get { return new XColor(1 - r, 1 - g, 1 - b); }
            set { r = 1 - value.r; g = 1 - value.g; b = 1 - value.b; }
        }

        public XColor inverseRGBA
        {
            get { return new XColor(1 - r, 1 - g, 1 - b, 1 - a); }
            set { r = 1 - value.r; g = 1 - value.g; b = 1 - value.b; a = 1 - value.a; }
        }

        /// <summary>
        /// Weighted luminance with weights that sum to 1: white gives 1 and pure green gives 0.59.
        /// </summary>
        public float grayscale { get { return r * 0.30f + g * 0.59f + b * 0.11f; } }
        public byte hexGrayscale { get { return (byte)(grayscale * 255f); } }
        #endregion

        #region Filters
        /// <summary>
        /// Each read returns a new value. Colors built without an alpha argument are opaque.
        /// </summary>
        public static XColor black
        {
           get { return new XColor(0f,0f,0f); }
        }
        public static XColor blue
        {
            get { return new XColor(0f, 0f, 1f); }
        }
        public static XColor clear
        {
            get { return new XColor(0f, 0f, 0f,0f); }
        }

        public static XColor cyan
        {
            get { return new XColor(0f, 1f, 1f); }
        }

        public static XColor gray10
        {
            get { return new XColor(0.1f, 0.1f, 0.1f); }
        }

        public static XColor gray25
        {
            get { return new XColor(0.25f, 0.25f, 0.25f); }
        }

        public static XColor gray50
        {
            get { return new XColor(0.5f, 0.5f, 0.5f); }
        }

        public static XColor gray75
        {
            get { return new XColor(0.75f, 0.75f, 0.75f); }
        }

        public static XColor gray90
        {
            get { return new XColor(0.9f, 0.9f, 0.9f); }
        }

        public static XColor green
        {
            get { return new XColor(0f, 1f, 0f); }
        }

        public static XColor magenta
        {
            get { return new XColor(1f, 0f, 1f); }
        }

        public static XColor red
        {
            get { return new XColor(1f, 0f, 0f); }
        }

        public static XColor white
        {
            get { return new XColor(1f, 1f, 1f); }
        }

        public static XColor yellow
        {
            get { return new XColor(1f, 1f, 0f); }
        }
        #endregion

        #region Constructors / operators
        /// <summary>
        /// Alpha defaults to 1.
        /// </summary>
        public XColor(float p_r, float p_g, float p_b)
            : this(p_r, p_g, p_b, 1.0f)
        {
           
        }

        public XColor(float p_r, float p_g, float p_b, float p_a)
        {
            this.r = p_r;
            this.g = p_g;
            this.b = p_b;
            this.a = p_a;
        }

        public XColor(byte p_r, byte p_g, byte p_b)
            : this(p_r, p_g, p_b, 0xFF)
        {

        }

        /// <summary>
        /// this() zeroes every field first, because a struct constructor must assign all fields
        /// before it can call the hex setters.
        /// </summary>
        public XColor(byte p_r, byte p_g, byte p_b, byte p_a)
            : this()
        {
            this.hexR = p_r;
            this.hexG = p_g;
            this.hexB = p_b;
            this.hexA = p_a;
        }

        /// <summary>
        /// Alpha comes from the top byte, so 0x00FF0000 gives a fully transparent red.
        /// </summary>
        public XColor(uint p_argb)
            : this()
        {
            this.hexARGB = p_argb;
        }

        public XColor(Color p_color)
            : this(p_color.r, p_color.g, p_color.b, p_color.a)
        { }

        public XColor(Vector4 p_color)
            : this(p_color.x, p_color.y, p_color.z, p_color.w)
        { }

        public XColor(Vector3 p_color)
            : this(p_color.x, p_color.y, p_color.z)
        { }

        /// <summary>
        /// An opaque gray with all three color channels set to the given value.
        /// </summary>
        public XColor(float p_gray)
            : this(p_gray, p_gray, p_gray)
        {}

        /// <summary>
        /// Indexes 0..3 map to r, g, b and a. Any other index reads 0, and writes to it are
        /// ignored.
        /// </summary>
        public float this[int pos]
        {
            get 
            {
                switch (pos)
                {
                    case 0:
                        return r;
                    case 1:
                        return g;
                    case 2:
                        return b;
                    case 3:
                        return a;
                    default:
                        return 0f;
                }
            }
            set
            {
                switch (pos)
                {
                   case 0:
                        r = value; break;
                    case 1:
                        g = value; break;
                    case 2:
                        b = value; break;
                    case 3:
                        a = value; break;
                }
            }
        }

        // hex
        public static implicit operator uint(XColor v )
        {
            return v.hexARGB;
        }

        // unity
        public static implicit operator Color(XColor v)
        {
            return new Color(v.r,v.g,v.b,v.a);
        }

        public static implicit operator Vector4(XColor c)
        {
            return new Vector4(c.r, c.g, c.b, c.a);
        }
        public static implicit operator Vector3(XColor c)
        {
            return new Vector3(c.r, c.g, c.b);
        }
        public static implicit operator float(XColor c)
        {
            // Converting to float yields grayscale, so color and alpha are lost.
            return c.grayscale;
        }

        public override int GetHashCode()
        {
            // The hash comes from the same packed value that Equals compares, so equal colors hash
            // alike.
            return (int)hexARGB;
        }

        public override bool Equals(object other)
        {
            if (!(other is XColor))
            {
                return false;
            }

            XColor b = (XColor)other;
            // Compares after byte truncation, so r = 0.5 and r = 0.501 both give 127 and count as
            // equal.
            return hexARGB == b.hexARGB;
        }


        public static XColor operator -(XColor a, XColor b)
		{
            Color argb = (Color)a;
            Color brgb = (Color)b;
			// Unity's Color subtraction includes alpha, so subtracting two opaque colors gives
			// alpha 0.
			return new XColor(argb - brgb);
		}

        public static XColor operator +(XColor a, XColor b)
		{
            Color argb = (Color)a;
			Color brgb = (Color)b;			
			return new XColor(argb + brgb);
		}

        public static XColor operator +(XColor a, float b)
        {
            Color argb = (Color)a;
            // Alpha has 0 added, so only the RGB channels shift.
            Color brgb = new Color(b, b, b, 0);
            return new XColor(argb + brgb);
        }

        public static XColor operator +(float a, XColor b)
        {
            return b + a;
        }

        public static bool operator ==(XColor lhs, XColor rhs)
        {
            return lhs.Equals(rhs);
        }
        public static bool operator !=(XColor lhs, XColor rhs)
        {
            return !(lhs == rhs);
        }

        public static XColor operator *(XColor a, XColor b)
		{
			Color argb = (Color)a;
			Color brgb = (Color)b;
			// Componentwise product of all four channels, alpha included.
			return new XColor(argb * brgb);
		}

        public static XColor operator *(XColor a, float b)
		{
			Color argb = (Color)a;
			return new XColor(argb * b);
		}

        public static XColor operator *(float a, XColor b)
        {
            return b * a;
        }

        public static XColor operator /(XColor a, float b)
        {
            Color argb = (Color)a;
            return new XColor(argb / b);           
        }

        public static XColor operator /(float a, XColor b)
		{
            // Divides into each channel, alpha included. A zero channel gives infinity, or NaN
            // when a is also zero.
            return new XColor(a/ b.r, a / b.g, a/ b.b,a/ b.a);
		}

        #endregion

        #region Statics
        public static XColor Lerp(XColor a, XColor b, float t)
        {           
            // Interpolates only RGB, so the result is always opaque. t is not clamped, so values
            // outside 0..1 extrapolate.
            return new XColor(
                a.r + (b.r - a.r) * t,
                a.g + (b.g - a.g) * t,
                a.b + (b.b - a.b) * t);
        }

        public static XColor Gradient(float t, params XColor[] p_colors)
        {
            // t from 0 to 1 spans all the colors. Example: with three colors and t = 0.75, r =
            // 1.5, so colors 1 and 2 blend at 0.5. At t = 1, both indexes point to the last color.
            // An empty array throws.
            float r = t * (p_colors.Length-1);
            int lowerIndex = (int)r;

            return Lerp(p_colors[lowerIndex], p_colors[(int)Mathf.Ceil(r)], r - lowerIndex);
        }

        public static uint RGB(XColor c)
        {
            return c.hexRGB;
        }

        public static uint ARGB(XColor c)
        {
            return c.hexARGB;
        }

        public static uint RGB(Color c)
        {
            return new XColor(c).hexRGB;
        }

        public static uint ARGB(Color c)
        {
            return new XColor(c).hexARGB;
        }

        public override string ToString()
        {
            // Uses Unity's Color formatting.
            return ((Color)this).ToString();
        }

        #endregion

    }
}
