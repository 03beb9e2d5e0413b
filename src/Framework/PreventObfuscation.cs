using System;

namespace TORSATRA.Framework
{
	/// <summary>
	/// Defines a custom attribute that can be applied to any
	/// element that the Dotfuscator should not obfuscate.
	/// </summary>
	[AttributeUsage( AttributeTargets.All, Inherited=false)]
	internal class PreventObfuscation : Attribute
	{
	    /// <summary>
	    /// Public constructor.
	    /// </summary>
		public PreventObfuscation()
		{
		}
	}
}
