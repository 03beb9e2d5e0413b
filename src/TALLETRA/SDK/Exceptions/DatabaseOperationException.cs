using System;

namespace TORSATRA.TALLETRA.SDK.Exceptions
{
    /// <summary>
    /// Exception which is thrown when a session fails to open, close or connect to a database; the
    /// cause, if any, is carried as the inner exception.
    /// </summary>
    public class DatabaseOperationException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DatabaseOperationException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public DatabaseOperationException(string message)
            : base(message)
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DatabaseOperationException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="innerException">The inner exception.</param>
        public DatabaseOperationException(string message, Exception innerException)
            : base(message, innerException)
        {

        }
    }
}
