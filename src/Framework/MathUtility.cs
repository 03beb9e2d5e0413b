using System;

namespace TORSATRA.Framework
{
	/// <summary>
	/// General utility used for computations.
	/// </summary>
	internal static class MathUtility
	{
		/// <summary>
		/// Rounds an int up to the lowest value, based on an increment interval, that is greater than or equal to the original value.
		/// </summary>
		/// <param name="value">The value to be rounded up.</param>
		/// <param name="interval">The value used to round up.</param>
		/// <returns>The rounded up value.</returns>
		public static int RoundUpToNearest(int value, int interval)
		{
			// An interval of zero returns the value unchanged, which also avoids a division by
			// zero in the modulo below.
			if (interval == 0)
			{
				return value;
			}

			// Values already on a multiple are returned as is, so 20 with interval 10 stays 20
			// rather than becoming 30.
			if (value % interval == 0)
			{
				return value;
			}

			// Integer division truncates toward zero, so 23 with interval 10 gives (2 + 1) * 10 =
			// 30. For negative values truncation moves toward zero, so -23 with interval 10 gives
			// (-2 + 1) * 10 = -10.
			return (value / interval + 1) * interval;
		}

		/// <summary>
		/// Round a decimal value to the maximum number of digits allowed.
		/// </summary>
		/// <param name="value">The decimal value to round.</param>
		/// <returns>The rounded value.</returns>
		public static decimal RoundDecimal(decimal value)
		{
			// Always two decimal places; Math.Round on decimal uses banker's rounding by default,
			// so 2.345 becomes 2.34 and 2.355 becomes 2.36.
			return Math.Round(value, 2);
		}

		/// <summary>
		/// Round a decimal value to the maximum number of digits allowed.
		/// </summary>
		/// <param name="value">The double to round.</param>
		/// <param name="digits">Number of digits to round.</param>
		/// <returns>The rounded value.</returns>
		public static double RoundDouble(double value, int digits)
		{
			// Math.Round on double also rounds half to even, and binary representation can make a
			// value that looks like a midpoint round the other way.
			return Math.Round(value, digits);
		}

		///<summary>
		/// Check whether a bit is set at a certain bit position of a bit field.
		///</summary>
		///<param name="bitField">The bit field to check.</param>
		///<param name="position">The bit position.</param>
		///<returns>True if the bit is set, false otherwise.</returns>
		public static bool TestBit(int bitField, int position)
		{
			// C# masks an int shift count to its low five bits, so position 33 tests bit 1; there
			// is no range check here, unlike SetBit.
			return ((bitField & (1 << position)) != 0);
		}

		///<summary>
		/// Check whether a bit is set at a certain bit position of a bit field.
		///</summary>
		///<param name="bitField">The bit field to check.</param>
		///<param name="position">The bit position.</param>
		///<returns>True if the bit is set, false otherwise.</returns>
		public static bool TestBit(long bitField, int position)
		{
			// The long literal keeps the shift in 64 bits; a plain 1 would be an int shift masked
			// to five bits and wrong for positions 32 to 63.
			return ((bitField & (1L << position)) != 0);
		}

		///<summary>
		/// Set a bit at a certain position in a bit field.
		///</summary>
		///<param name="bitField">The bit field to modify.</param>
		///<param name="position">The position of the bit to set.</param>
		///<returns>True is the bit was set, false otherwise.</returns>
		public static bool SetBit(ref int bitField, int position)
		{
			// Out-of-range positions leave the field untouched and report false instead of
			// wrapping the shift count.
			if (position >= 0 && position < 32)
			{
				bitField |= 1 << position;
				return true;
			}

			return false;
		}

		///<summary>
		/// Set a bit at a certain position in a bit field.
		///</summary>
		///<param name="bitField">The bit field to modify.</param>
		///<param name="position">The position of the bit to set.</param>
		///<returns>True is the bit was set, false otherwise.</returns>
		public static bool SetBit(ref long bitField, int position)
		{
			if (position >= 0 && position < 64)
			{
				bitField |= (1L << position);
				return true;
			}

			return false;
		}

		///<summary>
		/// Clear (or reset or unset) a bit at a certain position in a bit field.
		///</summary>
		///<param name="bitField">The bit field to modify.</param>
		///<param name="position">The position of the bit to clear.</param>
		///<returns>True is the bit was cleared, false otherwise.</returns>
		public static bool ClearBit(ref int bitField, int position)
		{
			// Same bounds as SetBit; the complement mask keeps every other bit as it was.
			if (position >= 0 && position < 32)
			{
				bitField &= ~(1 << position);
				return true;
			}

			return false;
		}

		///<summary>
		/// Clear (or reset or unset) a bit at a certain position in a bit field.
		///</summary>
		///<param name="bitField">The bit field to modify.</param>
		///<param name="position">The position of the bit to clear.</param>
		///<returns>True is the bit was cleared, false otherwise.</returns>
		public static bool ClearBit(ref long bitField, int position)
		{
			if (position >= 0 && position < 64)
			{
				bitField &= ~(1L << position);
				return true;
			}

			return false;
		}

		/// <summary>
		/// Determines whether the specified value is an even integer.
		/// </summary>
		/// <param name="value">The value to evaluate.</param>
		/// <returns>True if the value is even, false otherwise.</returns>
		public static bool IsEven(int value)
		{
			int remainder = 0;

			// DivRem gives a remainder of -1 for negative odd values, which is still nonzero, so
			// negatives are classified correctly.
			Math.DivRem(value, 2, out remainder);

			return (remainder == 0);
		}

		/// <summary>
		/// Compares 2 byte arrays.
		/// </summary>
		/// <param name="a">First byte array.</param>
		/// <param name="b">Second byte array.</param>
		/// <returns>True if they byte arrays are equal.</returns>
		public static bool CompareByteArray(byte[] a, byte[] b)
		{
			// Two null arrays count as equal; exactly one null counts as unequal.
			if (a == null && b == null)
			{
				return true;
			}

			if (a == null)
			{
				return false;
			}

			if (b == null)
			{
				return false;
			}

			// Arrays of different length are never equal, whatever their contents.
			if (a.Length < b.Length)
			{
				return false;
			}

			if (a.Length > b.Length)
			{
				return false;
			}

			// Element-wise equality check; the less-than and greater-than tests together mean any
			// differing byte returns false.
			for (int i = 0; i < a.Length; i++)
			{
				if (a[i] < b[i])
				{
					return false;
				}

				if (a[i] > b[i])
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Gets an amount to pay based on the hourly cost and the work duration.
		/// </summary>
		/// <param name="hourlyCost">The hourly cost values to use.</param>
		/// <param name="workDuration">The duration of the work.</param>
		/// <returns>The amount to pat.</returns>
		public static decimal GetPayAmount(decimal hourlyCost, int workDuration)
		{
			// The product is computed in double and cast back, so the result can carry binary
			// rounding error and is not rounded to cents here.
			return (decimal)((double)(hourlyCost) * Formatter.DurationToHours(workDuration));
		}

		/// <summary>
		/// Gets an amount to pay based on the hourly cost, rate multiplier and the work duration.
		/// </summary>
		/// <param name="hourlyCost">The hourly cost values to use.</param>
		/// <param name="rateMultiplier">The rate multiplier value to use.</param>
		/// <param name="workDuration">The duration of the work.</param>
		/// <returns>The amount to pat.</returns>
		public static decimal GetPayAmount(decimal hourlyCost, double rateMultiplier, int workDuration)
		{
			// Same double arithmetic as the overload above, with the multiplier applied before the
			// duration in hours.
			return (decimal)((double)(hourlyCost) * rateMultiplier * Formatter.DurationToHours(workDuration));
		}
	}
}
