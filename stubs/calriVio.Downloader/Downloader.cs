// Stand-in for the calriVio downloader library, which can't be had here. It holds only the
// members that DownloadTool calls, and downloads for real over HTTP with the framework's
// HttpWebRequest.
using System;
using System.IO;
using System.Net;

namespace calriVio.Downloader.Business
{
    public class DownloadingInfoEventArgs : EventArgs
    {
        /// <summary>0 to 100.</summary>
        public double CurrentProgressInPercent { get; set; }
    }

    public class DownloadCompletedEventArgs : EventArgs
    {
        public string SavePath { get; set; }
    }

    public class Downloader
    {
        private const int TimeoutMilliseconds = 30000;

        private volatile bool _stopped;
        private HttpWebRequest _request;

        public event EventHandler<DownloadingInfoEventArgs> DownloadingCallback;
        public event EventHandler<DownloadCompletedEventArgs> DownloadCompleted;

        /// <summary>
        /// Downloads url to savePath; DownloadCompleted is raised once the file is whole.
        /// Returns false when the server does not answer in time; other failures throw.
        /// After Stop() it ends without DownloadCompleted.
        /// </summary>
        public bool Download(string url, string savePath)
        {
            _request = (HttpWebRequest)WebRequest.Create(url);
            _request.Timeout = TimeoutMilliseconds;
            _request.ReadWriteTimeout = TimeoutMilliseconds;
            try
            {
                using (WebResponse response = _request.GetResponse())
                using (Stream body = response.GetResponseStream())
                using (FileStream file = new FileStream(savePath, FileMode.Create, FileAccess.Write))
                {
                    long length = response.ContentLength;
                    long received = 0;
                    byte[] buffer = new byte[81920];
                    int read;
                    while (!_stopped && (read = body.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        file.Write(buffer, 0, read);
                        received += read;
                        if (length > 0)
                            DownloadingCallback?.Invoke(this, new DownloadingInfoEventArgs { CurrentProgressInPercent = received * 100.0 / length });
                    }
                }
            }
            catch (WebException ex) when (ex.Status == WebExceptionStatus.Timeout)
            {
                return false;
            }
            catch (Exception) when (_stopped)
            {
                return true;
            }
            if (!_stopped)
                DownloadCompleted?.Invoke(this, new DownloadCompletedEventArgs { SavePath = savePath });
            return true;
        }

        public void Stop()
        {
            _stopped = true;
            _request?.Abort();
        }
    }
}
