/*
 * Exception type that only passes its message to the base Exception.
 */
namespace TORSATRA.Framework
{
	using System;

	using TORSATRA.Framework.Localization;

	internal class TORSATRAException : Exception
	{
		public TORSATRAException(string message)
			: base(message)
		{
		}
	}

    
}//namespace
