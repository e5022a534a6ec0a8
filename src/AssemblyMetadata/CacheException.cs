/*
 * Exception type whose two constructors forward a message, and optionally an inner cause, to
 * Exception.
 */
using System;

namespace AssemblyMetadata
{
    internal sealed class CacheException : Exception
    {
        public CacheException(string message) : base(message)
        {
        }

        public CacheException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
