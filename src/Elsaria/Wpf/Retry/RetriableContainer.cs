namespace Elsaria.Wpf.Retry
{
    using System;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using MahApps.Metro.Controls;
    using global::AppServices;

    /// <summary>
    /// Hosts an IRetriable: loads it off the UI thread and offers a retry button when loading fails.
    /// </summary>
    public sealed class RetriableContainer : UserControl, IRetriableContainer, IDisposable
    {
        private readonly Grid _root = new Grid();
        private readonly ProgressRing _progress = new ProgressRing { Visibility = Visibility.Collapsed };
        private readonly StackPanel _failurePanel = new StackPanel { Visibility = Visibility.Collapsed, HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center };
        private readonly bool _showProgress;

        public IRetriable Retriable { get; private set; }

        public RetriableContainer()
        {
            var retryButton = new Button { Content = "تلاش مجدد", Margin = new Thickness(10) };
            retryButton.Click += (sender, args) => RunRetry();
            _failurePanel.Children.Add(new TextBlock { Text = "دریافت اطلاعات انجام نشد.", HorizontalAlignment = HorizontalAlignment.Center });
            _failurePanel.Children.Add(retryButton);
            _root.Children.Add(_progress);
            _root.Children.Add(_failurePanel);
            Content = _root;
        }

        public RetriableContainer(IRetriable retriable, bool showProgress)
            : this()
        {
            _showProgress = showProgress;
            Retriable = retriable;
            retriable.Container = this;
            _root.Children.Insert(0, (UIElement)retriable);
            Run(retriable.Try);
        }

        public void RunRetry()
        {
            if (Retriable != null)
                Run(Retriable.Retry);
        }

        private void Run(Action load)
        {
            _failurePanel.Visibility = Visibility.Collapsed;
            if (_showProgress)
            {
                _progress.Visibility = Visibility.Visible;
                _progress.IsActive = true;
            }
            Task.Run(load).ContinueWith(task => AppActions.DispatchInvoke(() =>
            {
                _progress.IsActive = false;
                _progress.Visibility = Visibility.Collapsed;
                if (task.IsFaulted)
                {
                    AppActions.LogException(false, task.Exception.ToString());
                    _failurePanel.Visibility = Visibility.Visible;
                }
            }, true));
        }

        public void Dispose()
        {
            if (Retriable == null)
                return;
            _root.Children.Remove((UIElement)Retriable);
            Retriable.Container = null;
            (Retriable as IDisposable)?.Dispose();
            Retriable = null;
        }
    }
}
