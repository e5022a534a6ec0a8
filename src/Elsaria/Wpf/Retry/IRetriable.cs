namespace Elsaria.Wpf.Retry
{
    /// <summary>
    /// A view whose content loads off the UI thread and can be loaded again; hosted by a RetriableContainer.
    /// </summary>
    public interface IRetriable
    {
        IRetriableContainer Container { get; set; }

        void Try();

        void Retry();

        bool NeedsRefresh { get; }

        bool LoginSensitive { get; }

        bool SyncSensitive { get; }

        bool DownloadSensitive { get; }
    }

    /// <summary>
    /// The host of an IRetriable.
    /// </summary>
    public interface IRetriableContainer
    {
        void RunRetry();
    }
}
