using System;
using System.Diagnostics;

namespace TORSATRA.Framework
{
	/// <summary>
	/// General utility used to manage events and tracing.
	/// </summary>
	internal static class EventManager
	{
		#region Nested Types

		/// <summary>
		/// Defines debug trace levels.
		/// </summary>
		public enum DebugTraceLevel
		{
			/// <summary>
			/// Turns off all tracing.
			/// </summary>
			Off = 0,

			/// <summary>
			/// Shows errors only.
			/// </summary>
			Error = 1,

			/// <summary>
			/// Shows warnings and errors.
			/// </summary>
			Warning = 2,

			/// <summary>
			/// Shows informational messages, warnings and errors.
			/// </summary>
			Information = 3,

			/// <summary>
			/// Shows all messages. Turns on all tracing.
			/// </summary>
			Verbose = 4
		}

		#endregion Nested Types

		#region Public Methods

		/// <summary>
		/// Initializes the Event Manager.
		/// </summary>
		/// <param name="filename">The trace output filename.</param>
		/// <param name="traceLevel">The debug trace level.</param>
		/// <returns>True if the initialization was successful, false otherwise.</returns>
		public static bool Initialize(string filename, DebugTraceLevel traceLevel)
		{
			bool result = true;
			// Every level except Off also enables ActivityTracing, so Start and Stop events are
			// written whenever tracing is on.
			switch (traceLevel)
			{
				case (DebugTraceLevel.Off):
					traceSource.Switch.Level = SourceLevels.Off;
					break;
				case (DebugTraceLevel.Error):
					traceSource.Switch.Level = SourceLevels.ActivityTracing | SourceLevels.Error;
					break;
				case (DebugTraceLevel.Warning):
					traceSource.Switch.Level = SourceLevels.ActivityTracing | SourceLevels.Warning;
					break;
				case (DebugTraceLevel.Information):
					traceSource.Switch.Level = SourceLevels.ActivityTracing | SourceLevels.Information;
					break;
				case (DebugTraceLevel.Verbose):
					traceSource.Switch.Level = SourceLevels.ActivityTracing | SourceLevels.Verbose;
					break;
				default:
					// An undefined enum value turns on all tracing before the unexpected value is
					// reported.
					traceSource.Switch.Level = SourceLevels.All;
					ArgumentValidation.UnexpectedEnum(typeof(DebugTraceLevel), traceLevel);
					break;
			}

			// An empty filename skips adding a file listener and still reports success; a null
			// filename throws here.
			if (filename.Length > 0)
			{
				// When the file is not writable, the trace level is still applied but the method
				// returns false.
				if (FileInformation.HasAccessToWrite(filename))
				{
					traceSource.Listeners.Add(new TextWriterTimeStampTraceListener(filename));

					TraceInformation("Adding TextWriterTimeStampTraceListener for filename {0}.", filename);
				}
				else
				{
					result = false;
				}
			}

			return result;
		}

		/// <summary>
		/// Method to stub not implemented features.
		/// </summary>
		public static void NotImplemented()
		{
			NotImplemented("This feature has not yet been implemented.");
		}

		/// <summary>
		/// Method to stub not implemented features.
		/// </summary>
		/// <param name="message">The message to display.</param>
		/// <param name="args">Optional arguments to format into the message.</param>
		public static void NotImplemented(string message, params object[] args)
		{
			TraceWarning("Not Implemented: " + message, args);
		}

		/// <summary>
		/// Traces a start message.
		/// </summary>
		/// <param name="message">Message to be traced.</param>
		/// <param name="args">Arguments to format the trace message.</param>
		public static void TraceStart(string message, params object[] args)
		{
			// The event counter starts at 10000 and rises on every trace call; the increment is
			// not atomic, so concurrent callers can share an ID.
			traceSource.TraceEvent(TraceEventType.Start, eventID++, message, args);
			// Flushing after each event writes it at once, at the cost of a write per call.
			traceSource.Flush();
		}

		/// <summary>
		/// Traces finish message.
		/// </summary>
		/// <param name="message">Message to be traced.</param>
		/// <param name="args">Arguments to format the trace message.</param>
		public static void TraceStop(string message, params object[] args)
		{
			traceSource.TraceEvent(TraceEventType.Stop, eventID++, message, args);
			traceSource.Flush();
		}

		/// <summary>
		/// Traces verbose messages.
		/// </summary>
		/// <param name="message">Message to be traced.</param>
		/// <param name="args">Arguments to format the trace message.</param>
		public static void TraceVerbose(string message, params object[] args)
		{
			traceSource.TraceEvent(TraceEventType.Verbose, eventID++, message, args);
			traceSource.Flush();
		}

		/// <summary>
		/// Traces an information message.
		/// </summary>
		/// <param name="message">Message to be traced.</param>
		/// <param name="args">Arguments to format the trace message.</param>
		public static void TraceInformation(string message, params object[] args)
		{
			traceSource.TraceEvent(TraceEventType.Information, eventID++, message, args);
			traceSource.Flush();
		}

		/// <summary>
		/// Traces a warning message.
		/// </summary>
		/// <param name="message">Message to be traced.</param>
		/// <param name="args">Arguments to format the trace message.</param>
		public static void TraceWarning(string message, params object[] args)
		{
			traceSource.TraceEvent(TraceEventType.Warning, eventID++, message, args);
			traceSource.Flush();
		}

		/// <summary>
		/// Traces an error message.
		/// </summary>
		/// <param name="message">The format of the trace message.</param>
		/// <param name="args">The arguments to format the trace message.</param>
		public static void TraceError(string message, params object[] args)
		{
			traceSource.TraceEvent(TraceEventType.Error, eventID++, message, args);
			traceSource.Flush();
		}

		/// <summary>
		/// Traces an error message.
		/// </summary>
		/// <param name="message">Message to be traced.</param>
		public static void TraceError(string message)
		{
			traceSource.TraceEvent(TraceEventType.Error, eventID++, message);
			traceSource.Flush();
		}

		/// <summary>
		/// Traces an exception.
		/// </summary>
		/// <param name="e">Exception to be traced.</param>
		public static void LogException(Exception e)
		{
			// The full exception text, including the stack trace, is logged; nothing is rethrown.
			TraceError(e.ToString());
		}
		#endregion Public Methods

		#region Private Members

		// Source for trace events.
		private static TraceSource traceSource = new TraceSource("Trace");

		// Required to assign an ID to each event.
		private static int eventID = 10000;
		#endregion Private Members
	}
}
