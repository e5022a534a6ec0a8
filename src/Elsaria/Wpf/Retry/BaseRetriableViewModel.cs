namespace Elsaria.Wpf.Retry
{
    using Infrastructure;
    using global::Api.Methods;

    public abstract class BaseRetriableViewModel : ViewModelBase
    {
        /// <summary>
        /// An IRetriableContainer Instance that hosts current object
        /// </summary>
        public IRetriableContainer Container { get; set; }
        /// <summary>
        /// Loads the content to display
        /// </summary>
        public abstract void LoadData();
        /// <summary>
        /// Loads the content again
        /// </summary>
        public abstract void ReloadData();
        /// <summary>
        /// Says whether this view should be retried or not
        /// </summary>
        public abstract bool NeedsRefresh { get; set; }
        /// <summary>
        /// Login state binding, disables button if user is not logged in
        /// </summary>
        public abstract bool LoginSensitive { get; set; }
        /// <summary>
        /// Sync state binding, disables button if there is no pending sync records
        /// </summary>
        public abstract bool SyncSensitive { get; set; }
        /// <summary>
        /// Download state binding, disables button if there is no pending download records
        /// </summary>
        public abstract bool DownloadSensitive { get; set; }
    }
}
