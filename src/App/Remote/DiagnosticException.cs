/*
 * Exception carrying a message and, through its second constructor, an inner exception passed to
 * the base Exception.
 */
using System;

namespace App.Remote
{
    internal sealed class DiagnosticException : Exception
    {
        public DiagnosticException(string message) : base(message)
        {
        }

        public DiagnosticException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
