using System;
using System.Diagnostics;

namespace TORSATRA.Framework
{
    /// <summary>
    /// Class which logs activity to a text stream or file.
    /// </summary>
    /// <remarks>
    /// Adds the timestamp to each message written to the stream or file.
    /// </remarks>
    class TextWriterTimeStampTraceListener : TextWriterTraceListener
    {
        /// <summary>
        /// Creates a new instance of the <see cref="TextWriterTimeStampTraceListener"/> class on a file.
        /// </summary>
        /// <param name="filename"></param>
        public TextWriterTimeStampTraceListener(string filename) : base(filename)
        {
            // Writes each line with a time and thread prefix; text sent through Write alone gets
            // no prefix.
            base.GetSupportedAttributes();
        }

        #region TextWriterTraceListener Methods

        /// <summary>
        /// Writes a line to the stream or file
        /// </summary>
        /// <param name="message">The message to be written</param>
        public override void WriteLine(string message)
        {
            // Day first with hundredths, e.g. 05-03-2014 14:07:09.42.
            string timeString = System.DateTime.Now.ToString("dd-MM-yyyy HH:mm:ss.ff");            
            
            // The prefix goes out in several separate writes, so lines written from different
            // threads at once can interleave.
            base.Write(timeString);
            base.Write(" [");
            base.Write(System.Threading.Thread.CurrentThread.ManagedThreadId.ToString());
            base.Write("] ");
            base.WriteLine(message);
        }

        #endregion
    }
}
