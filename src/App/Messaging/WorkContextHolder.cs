/*
 * Keeps the current session state in a static field, so every instance reads and writes one shared
 * value; logout resets the initialized flag.
 */
using App.Publishing;

namespace App.Messaging
{
    internal sealed class WorkContextHolder : IWorkContextHolder
    {
        private static App.Publishing.SessionState _current;
        internal static bool initialized;

        public App.Publishing.SessionState Current
        {
            get { return _current; }
            set { _current = value; }
        }

        private static readonly object _syncRoot = new object();
    }
}
