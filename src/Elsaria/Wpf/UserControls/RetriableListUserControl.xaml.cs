/*
 * Hosts a retriable book list: the constructor hands the list description to the retriable base
 * control, and GetRetriableDataContext supplies a new RetriableListUserControlViewModel, which
 * reads that description through its ParametersAssigned event.
 */
using System.Windows;
using Elsaria.Wpf.Retry;

namespace Elsaria.Wpf.UserControls
{
    public sealed partial class RetriableListUserControl : BaseRetriableUserControl
    {
        #region ParentWidth

        public double ParentWidth
        {
            get { return (double)GetValue(ParentWidthProperty); }
            set { SetValue(ParentWidthProperty, value); }
        }

        /// <summary>
        /// Registered without metadata, so ParentWidth is 0.0 until something sets it.
        /// </summary>
        public static readonly DependencyProperty ParentWidthProperty =
            DependencyProperty.Register("ParentWidth", typeof(double), typeof(RetriableListUserControl));

        #endregion

        #region Constructors & Initializers

        public RetriableListUserControl(RetriableListValueObject listInfo) : base(listInfo)
        {
            InitializeComponent();
        }

        #endregion


        #region Classes

        /// <summary>
        /// PageType selects both the service call in LoadData and the page opened on click;
        /// Parameter carries the id, which LoadData converts with Convert.ToInt32.
        /// </summary>
        public sealed class RetriableListValueObject
        {
            public RetriableBookListTypes PageType { get; set; }
            public string Title { get; set; }
            public object Parameter { get; set; }
        }

        #endregion
        protected override BaseRetriableViewModel GetRetriableDataContext()
        {
            return new RetriableListUserControlViewModel();
        }
    }
}
