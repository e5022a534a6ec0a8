/*
 * Profile record whose name and credit setters raise change notifications through an explicitly
 * implemented PropertyChanged event, so bound views refresh when those three values change; the
 * remaining properties are plain auto-properties and raise nothing.
 */
using System.ComponentModel;
using App.Messaging;

namespace Commanding
{
    public sealed class UserProfile : BaseEntity, INotifyPropertyChanged
    {
        private string firstName;
        private string lastName;
        private int credit;
        /// <summary>
        /// Backing delegate for the explicit event; stays null until a handler subscribes.
        /// </summary>
        private PropertyChangedEventHandler propertyChanged;

        public string UserName { get; set; }

        public string Password { get; set; }

        public string FirstName
        {
            get { return firstName; }
            set
            {
                firstName = value;
                OnPropertyChanged("FirstName");
            }
        }

        public string LastName
        {
            get { return lastName; }
            set
            {
                lastName = value;
                OnPropertyChanged("LastName");
            }
        }

        public int Credit
        {
            get { return credit; }
            set
            {
                // The notification fires on every assignment, even when the new value equals the
                // old one.
                credit = value;
                OnPropertyChanged("Credit");
            }
        }

        public string Borndate { get; set; }

        public bool ReceivesNews { get; set; }

        public string Gender { get; set; }

        public string Phone { get; set; }

        public string UserDeviceToken { get; set; }

        /// <summary>
        /// Implemented explicitly, so subscribers must attach through an INotifyPropertyChanged
        /// reference rather than the class type.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { propertyChanged += value; }
            remove { propertyChanged -= value; }
        }

        [NotifyChanged]
        protected void OnPropertyChanged(string propertyName)
        {
            // With no subscribers the null-conditional call does nothing.
            propertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
