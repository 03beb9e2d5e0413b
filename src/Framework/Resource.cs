/*
 * Reads a named resource embedded in the running assembly into a string; on failure it logs the
 * exception, leaves text empty and returns false.
 */
using System;

namespace TORSATRA.Framework
{
	public static class Resource
	{
		public static bool ReadFile(string filename, out string text)
		{
			bool result = false;
			text = string.Empty;

			try
			{
				System.Reflection.Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();
				// An unknown resource name yields a null stream, so this constructor throws and
				// the catch handles it.
				System.IO.StreamReader sr = new System.IO.StreamReader( asm.GetManifestResourceStream(filename) );
				text = sr.ReadToEnd();
				sr.Dispose();

				result = true;
			}
			catch ( Exception ex )
			{
				EventManager.LogException( ex );
			}

			return result;
		}

	}
}
