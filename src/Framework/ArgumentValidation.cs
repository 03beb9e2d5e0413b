/*
 * Static argument checks that compare a value with an expected type, value, inclusive range, null,
 * zero, empty string or enum definition. When a check fails, it formats a message naming the
 * argument, sends it to EventManager.TraceError and returns false; otherwise it returns true. Fail
 * and UnexpectedEnum log unconditionally and return nothing. A failed check is only logged, not
 * thrown, so callers must test the result themselves, as BaseEntity.ReadPropertyString does by
 * testing for null again after CheckNull.
 */
using System;

namespace TORSATRA.Framework
{
    internal static class ArgumentValidation
	{
		public static bool CheckType(Type expectedType, Type argumentType, string argumentName)
		{
            bool passedCheck = true;
			// Type inequality is exact, so a derived type fails: expecting typeof(object) and
			// passing typeof(string) logs an error and returns false.
			if (expectedType != argumentType)
			{
				string message = string.Format("The argument {0} is of type {1} but was expected to be of type {2}.", argumentName, argumentType.ToString(), expectedType.ToString());
				EventManager.TraceError(message);
				passedCheck = false;
			}
            return passedCheck;
		}

		public static bool CheckValue(int expectedValue, int argumentValue, string argumentName)
		{
            bool passedCheck = true;
			if (expectedValue != argumentValue)
			{
				string message = string.Format("The argument {0} has a value of {1} but was expected to have a value of {2}.", argumentName, argumentValue.ToString(), expectedValue.ToString());
				EventManager.TraceError(message);
				passedCheck = false;
			}
            return passedCheck;
		}

		public static bool CheckValue(double expectedValue, double argumentValue, string argumentName)
		{
            bool passedCheck = true;
			// The doubles are compared exactly with no tolerance, so a difference in the last bit
			// counts as a mismatch.
			if (expectedValue != argumentValue)
			{
				string message = string.Format("The argument {0} has a value of {1} but was expected to have a value of {2}.", argumentName, argumentValue.ToString(), expectedValue.ToString());
				EventManager.TraceError(message);
				passedCheck = false;
			}
            return passedCheck;
		}

		public static bool CheckValue(bool expectedValue, bool argumentValue, string argumentName)
		{
            bool passedCheck = true;
			if (expectedValue != argumentValue)
			{
				string message = string.Format("The argument {0} has a value of {1} but was expected to have a value of {2}.", argumentName, argumentValue.ToString(), expectedValue.ToString());
				EventManager.TraceError(message);
				passedCheck = false;
			}
            return passedCheck;
		}

		public static bool CheckRange(int expectedLowValue, int expectedHighValue, int argumentValue, string argumentName)
		{
            bool passedCheck = true;
			// Both bounds are inclusive: with low 1 and high 10, the values 1 and 10 pass while 0
			// and 11 fail. If low exceeds high, every value fails.
			if ((argumentValue < expectedLowValue) || (argumentValue > expectedHighValue))
			{
				string message = string.Format("The argument {0} has a value of {1} but was expected to be between {2} and {3}.", argumentName, argumentValue.ToString(), expectedLowValue.ToString(), expectedHighValue.ToString());
				EventManager.TraceError(message);
				passedCheck = false;
			}
            return passedCheck;
		}

		public static bool CheckNull(object argument, string argumentName)
		{
            bool passedCheck = true;
			if (argument == null)
			{
				string message = string.Format("The argument {0} is null and should not have been.", argumentName);
				EventManager.TraceError(message);
				passedCheck = false;
			}
            return passedCheck;
		}

		public static bool CheckNonZero(int argument, string argumentName)
		{
            bool passedCheck = true;
			// Only zero fails; negative values pass.
			if (argument == 0)
			{
				string message = string.Format("The argument {0} has a value of zero (0) and should not have.", argumentName);
				EventManager.TraceError(message);
				passedCheck = false;
			}
            return passedCheck;
		}

		public static bool CheckNonEmpty(string argument, string argumentName)
		{
            bool passedCheck = true;
			// Compares with string.Empty by value, so only the zero-length string fails and a null
			// argument passes.
			if (argument == string.Empty)
			{
				string message = string.Format("The argument {0} has a value of empty string and should not have.", argumentName);
				EventManager.TraceError(message);
				passedCheck = false;
			}
            return passedCheck;
		}

		public static void Fail(string message, params object[] args)
		{
			// The caller's message becomes part of the format string after the fixed prefix, so
			// its {0}-style placeholders are filled from args.
			message = string.Format("An internal logic error occurred--this should not have happened.  \n\n" + message, args);
			EventManager.TraceError(message);
		}

		public static void UnexpectedEnum(Type enumType, object value)
		{
			string message = string.Format("Unexpected value {0} encountered for enum {1}.", value.ToString(), enumType.ToString());
			EventManager.TraceError(message);
		}

		public static bool CheckEnum(Type enumType, object value)
		{
			bool passedCheck = true;
			// Enum.IsDefined matches only single named values, so a combination of flag values
			// returns false. A value whose type is neither the enum, its underlying integer type
			// nor a string makes it throw rather than return false.
			if (!System.Enum.IsDefined(enumType, value))
			{
				string message = string.Format("The value {0} is not defined in the enum {1}.", value.ToString(), enumType.ToString());
				EventManager.TraceError(message);
				passedCheck = false;
			}
			return passedCheck;
		}
    }
}
