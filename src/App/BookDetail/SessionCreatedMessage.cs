/*
 * Message type that SessionCreatedConsumer subscribes to, carrying the SessionState and a
 * FirstRequest flag. Both are plain read/write properties with no validation or change
 * notification, so whoever builds the message must fill them in before it is handled.
 */
using App.Publishing;
using System.Diagnostics;

namespace App.BookDetail
{
    public sealed class SessionCreatedMessage
    {
        #region Fields
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SessionState session;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool firstRequest;
        #endregion

        #region Constructors
        #endregion

        #region Methods
        #endregion


        public SessionState Session
        {
            get
            {
                return this.session;
            }
            set
            {
                this.session = value;
            }
        }

        public bool FirstRequest
        {
            get
            {
                return this.firstRequest;
            }
            set
            {
                this.firstRequest = value;
            }
        }
    }
}
