/*
 * Thrown by RequestClient.SendData on a failed reply; the second constructor also keeps an inner
 * cause.
 */
using System;

namespace App.Providers
{
    internal sealed class StoreException : Exception
    {
        public StoreException(string message) : base(message)
        {
        }

        public StoreException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
