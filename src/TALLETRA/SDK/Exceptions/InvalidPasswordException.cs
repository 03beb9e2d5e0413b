using System;

namespace TORSATRA.TALLETRA.SDK.Exceptions
{
    /// <summary>
    /// Exceptions thrown for PasswordManager
    /// </summary>
    public class InvalidPasswordException : Exception
    {
        /// <summary>
        /// Encapsulates an exception when the password is invalid per the predefined regular expression
        /// </summary>
        /// <param name="message"></param>
        public InvalidPasswordException(string message)
            : base(message)
        {
        }
    }
}
