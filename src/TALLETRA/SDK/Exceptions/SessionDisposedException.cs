/*
 * Exception type that carries only a message and adds no data.
 */
using System;

namespace TORSATRA.TALLETRA.SDK.Exceptions
{
    public class SessionDisposedException : Exception
    {
        public SessionDisposedException(string message) : base(message) { }
    }
}
