using App.Publishing;
using App.Publishing2;

namespace App.Messaging
{
    internal sealed class WorkContextHolder : IWorkContextHolder
    {
        private static SessionState _current;
        internal static bool initialized;

        public SessionState Current
        {
            set { _current = value; }
        }

        private static readonly object _syncRoot = new object();
    }
}
