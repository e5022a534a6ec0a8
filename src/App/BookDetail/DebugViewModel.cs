/*
 * Holds one debug message for binding and raises PropertyChanged when it is set. The event is
 * implemented explicitly over a private delegate that OnPropertyChanged invokes.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using App.Messaging;

namespace App.BookDetail
{
    internal sealed class DebugViewModel : INotifyPropertyChanged
    {
        private string _debugMessage;
        private PropertyChangedEventHandler _propertyChanged;

        public string DebugMessage
        {
            get { return _debugMessage; }
            set
            {
                _debugMessage = value;
                OnPropertyChanged();
            }
        }

        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        [NotifyChanged]
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            _propertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
