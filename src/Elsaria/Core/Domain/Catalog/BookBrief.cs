/*
 * A book summary with catalog, pricing and user-state values. Only Reading, Read and ReadPosition
 * raise change notifications, each naming itself, through the explicitly implemented
 * PropertyChanged event; every other property is a plain auto-property that notifies no one.
 */
namespace Elsaria.Core.Domain.Catalog
{
    using App.Messaging;
    using System.ComponentModel;

    public class BookBrief : BaseEntity, INotifyPropertyChanged
    {
        private bool _reading;
        private bool _read;
        private string _position;
        private PropertyChangedEventHandler _propertyChanged;

        public string Keywords { get; set; }
        public string Title { get; set; }
        public int PublisherId { get; set; }
        public string Publisher { get; set; }
        public int Price { get; set; }
        public double PriceAsDollor { get; set; }
        public string ImagePath { get; set; }
       public int AuthorId { get; set; }
        public string Author { get; set; }
        public string Translator { get; set; }
        public string Path { get; set; }
        public bool Rtl { get; set; }
        public double Rate { get; set; }
        public int RateCount { get; set; }
        public bool Free { get; set; }
        public string Format { get; set; }
        public string PaperPrice { get; set; }
        public string Password { get; set; }
        public bool Favorite { get; set; }
        public bool Bought { get; set; }
        public bool New { get; set; }
        public bool Featured { get; set; }
        /// <summary>
        /// The notification is raised after the value is stored, even when the new value equals the
        /// old one.
        /// </summary>
        public bool Reading { get { return _reading; } set { _reading = value; this.OnPropertyChanged("Reading"); } }
        public bool Read { get { return _read; } set { _read = value; this.OnPropertyChanged("Read"); } }
        public string ReadPosition {  get { return _position; } set { _position = value; this.OnPropertyChanged("ReadPosition"); } }

        /// <summary>
        /// Because it is explicit, handlers can only subscribe through an INotifyPropertyChanged
        /// reference, as data binding does. They are kept in the private delegate field.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        [NotifyChanged]
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // The delegate is copied first, so a handler removed between the null check and the
            // call cannot leave a null to invoke.
            var handler = _propertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
