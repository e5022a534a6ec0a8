/*
 * Exception type with message-only and message-plus-inner-cause constructors, passing both
 * straight to the base class.
 */
using System;

namespace App.Publishing
{
    internal sealed class LoadException : Exception
    {
        public LoadException(string message) : base(message)
        {
        }

        public LoadException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
