using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using Paths;

namespace Elsaria.Wpf.Infrastructure
{
    /// <summary>
    /// Downloads one book file over HTTP on a worker thread into the original or sample books folder
    /// and reports start, progress, cancel, failure and success through its events.
    /// </summary>
    internal sealed class FileDownloader
    {
        private static readonly HttpClient httpClient = new HttpClient();

        /// <summary>
        /// When set, a cancelled download keeps its partial file and the next download of the same file
        /// continues from it with a Range request.
        /// </summary>
        private readonly bool resumable;

        private readonly CancellationTokenSource cancellation = new CancellationTokenSource();

        private bool started;

        public FileDownloader(bool resumable)
        {
            this.resumable = resumable;
        }

        public event EventHandler ProgressChanged;
        public event EventHandler FileDownloadStarted;
        public event EventHandler FileDownloadSucceeded;
        public event EventHandler<Exception> FileDownloadFailed;
        public event EventHandler Canceled;
        public event EventHandler StoppedBeforeStart;

        public DownloadRequest File { get; set; }

        public long TotalBytes { get; private set; }

        public long ReceivedBytes { get; private set; }

        /// <summary>Percent of the file received, 0 while the size is unknown.</summary>
        public double Progress
        {
            get { return TotalBytes > 0 ? ReceivedBytes * 100.0 / TotalBytes : 0; }
        }

        public void Start()
        {
            Task.Run(Download);
        }

        public void Cancel()
        {
            cancellation.Cancel();
        }

        private async Task Download()
        {
            CancellationToken token = cancellation.Token;
            string partPath = File.LocalPath + ".part";
            EventHandler finished;
            try
            {
                token.ThrowIfCancellationRequested();
                long existing = resumable && System.IO.File.Exists(partPath) ? new FileInfo(partPath).Length : 0;
                HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, File.Url);
                if (existing > 0)
                    request.Headers.Range = new RangeHeaderValue(existing, null);
                using (HttpResponseMessage response = await httpClient.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, token))
                {
                    response.EnsureSuccessStatusCode();
                    if (response.StatusCode != HttpStatusCode.PartialContent)
                        existing = 0;
                    long? length = response.Content.Headers.ContentLength;
                    TotalBytes = length.HasValue ? existing + length.Value : 0;
                    ReceivedBytes = existing;
                    started = true;
                    FileDownloadStarted?.Invoke(this, EventArgs.Empty);

                    using (Stream source = await response.Content.ReadAsStreamAsync(token))
                    using (FileStream target = new FileStream(partPath, existing > 0 ? FileMode.Append : FileMode.Create))
                    {
                        byte[] buffer = new byte[81920];
                        int read;
                        int percent = -1;
                        while ((read = await source.ReadAsync(buffer, 0, buffer.Length, token)) > 0)
                        {
                            await target.WriteAsync(buffer, 0, read, token);
                            ReceivedBytes += read;
                            if ((int)Progress != percent)
                            {
                                percent = (int)Progress;
                                ProgressChanged?.Invoke(this, EventArgs.Empty);
                            }
                        }
                    }
                }
                System.IO.File.Move(partPath, File.LocalPath, true);
                finished = FileDownloadSucceeded;
            }
            catch (OperationCanceledException) when (token.IsCancellationRequested)
            {
                if (!resumable && System.IO.File.Exists(partPath))
                    System.IO.File.Delete(partPath);
                finished = started ? Canceled : StoppedBeforeStart;
            }
            catch (Exception exception)
            {
                FileDownloadFailed?.Invoke(this, exception);
                return;
            }
            finished?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>The address to fetch and the local file it goes to.</summary>
        public sealed class DownloadRequest
        {
            public DownloadRequest(string url, string fileName, bool fullVersion)
            {
                Url = url;
                FileName = fileName;
                FullVersion = fullVersion;
            }

            public string Url { get; private set; }

            public string FileName { get; private set; }

            public bool FullVersion { get; private set; }

            public string LocalPath
            {
                get { return Path.Combine(FullVersion ? StoragePaths.OrginalBookPath : StoragePaths.SampleBookPath, FileName); }
            }
        }
    }
}
