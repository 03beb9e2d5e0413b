/*
 * Hands every exception it receives to EventManager.LogException for logging.
 */
using System;
using System.Security.Principal;

namespace TORSATRA.Framework
{
	internal static class ExceptionHandler
	{
		public static void HandleException(Exception e)
		{
			EventManager.LogException(e);
		}
	}
}
