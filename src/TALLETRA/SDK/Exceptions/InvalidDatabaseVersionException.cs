using System;

namespace TORSATRA.TALLETRA.SDK.Exceptions
{
    /// <summary>
    /// Exception which is thrown when the version of the TALLETRA Database has changes since the last
    /// time the version was cached.
    /// </summary>
    public class InvalidDatabaseVersionException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidDatabaseVersionException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public InvalidDatabaseVersionException(string message)
            : base(message)
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidDatabaseVersionException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="innerException">The inner exception.</param>
        public InvalidDatabaseVersionException(string message, Exception innerException)
            : base(message, innerException)
        {

        }
    }
}
