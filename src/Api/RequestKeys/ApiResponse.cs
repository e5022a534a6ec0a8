/*
 * Generic holder for a call's result, a result count and an optional message, with plain
 * read-write properties and no validation; RequestClient.SendData fills Result with the raw reply
 * body and Message with the parsed message.
 */
using System.Diagnostics;

namespace Api.RequestKeys
{
    public sealed class ApiResponse<T>
    {
        [DebuggerBrowsable (DebuggerBrowsableState.Never)]
        private T result;

        [DebuggerBrowsable (DebuggerBrowsableState.Never)]
        private string message;

        /// <summary>
        /// Starts at 1, so a response built without setting ResultsCount reports one result.
        /// </summary>
        [DebuggerBrowsable (DebuggerBrowsableState.Never)]
        private int resultsCount = 1;

        public T Result
        {
            get
            {
                return this.result;
            }
            set
            {
                this.result = value;
            }
        }

        public int ResultsCount
        {
            get
            {
                return this.resultsCount;
            }
            set
            {
                this.resultsCount = value;
            }
        }

        public string Message
        {
            get
            {
                return this.message;
            }
            set
            {
                this.message = value;
            }
        }
    }
}
