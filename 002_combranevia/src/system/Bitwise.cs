/*
 * Bit helpers for flags and packed fields. One, Zero and Flip set, clear and toggle bit p_bit of a
 * mask. Map and Unmap pack a value into a field p_bits wide at offset p_shifts and read it back.
 */
using UnityEngine;

namespace com.branevia.system
{
    public class Bitwise
    {
		public static int One (int p_mask, int p_bit)
		{
		    return p_mask | (1 << p_bit);
		}
		
		public static int Zero (int p_mask, int p_bit)
		{
		    // By De Morgan's law this equals p_mask & ~(1 << p_bit).
		    return ~(~p_mask | (1 << p_bit));
		}
		
		public static int Flip (int p_mask, int p_bit)
		{
			return p_mask ^ (1 << p_bit);
		}
		
		public static uint Map (uint p_value, uint p_bits, int p_shifts)
		{
            uint max = (uint)Mathf.Pow(2, p_bits) - 1;
			p_value &= max;
			// Example: with value 13, 3 bits and shift 4, 13 & 7 is 5, and shifting gives 80.
			// Unmap(80, 3, 4) returns 5.
			return p_value << p_shifts;
		}
		
		public static uint Map (uint p_value, uint p_bits)
		{
			return Map (p_value, p_bits, 0);
		}

		public static uint Map (float p_value, float p_min, float p_max, uint p_bits, int p_shifts)
		{
			float bit = Mathf.Pow (2, p_bits);
			float coef = (p_value - p_min) / (p_max - p_min);
			// The value's position in p_min..p_max is scaled to 0..2^bits and truncated. For
			// example, 0.5 in 0..1 with 8 bits gives 128, which the float Unmap turns back into
			// 128/256 = 0.5.
			float ret = bit * coef;
			
			return (uint)ret << p_shifts;
		}
		
		public static uint Map (float p_value, float p_min, float p_max, uint p_bits)
		{
			return Map (p_value, p_min, p_max, p_bits, 0);
		}
		
		public static uint Unmap (uint p_value, uint p_bits, int p_shifts)
		{
			uint mask = (uint)Mathf.Pow(2, p_bits) - 1;
			p_value >>= p_shifts;
			return p_value & mask;
		}
		
		public static uint Unmap (uint p_value, uint p_bits)
		{
			return Unmap (p_value, p_bits, 0);
		}
		
		public static float Unmap(uint p_data, float p_min, float p_max, uint p_bits, int p_shifts)
		{
			uint mask = (uint)(Mathf.Pow (2, p_bits) - 1.0f);
			uint data = (p_data >> p_shifts) & mask;
			float coef = ((float)data / Mathf.Pow (2, p_bits));
			
			return p_min + ((p_max - p_min) * coef);
		}
		
		public static float Unmap(uint p_data, float p_min, float p_max, uint p_bits)
		{		
			return Unmap (p_data, p_min, p_max, p_bits, 0);
		}
    }
}
