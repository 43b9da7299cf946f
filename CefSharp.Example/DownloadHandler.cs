/*
 * Each download is saved under its suggested name through the save dialog; once it completes, its
 * full path is written to the console.
 */
using System;

namespace CefSharp.Example
{
    /// <summary>
    /// Saves a download under its suggested name, through the save dialog.
    /// </summary>
    public class DownloadHandler : IDownloadHandler
    {
        public void OnBeforeDownload(IBrowser chromiumWebBrowser, DownloadItem downloadItem, IBeforeDownloadCallback callback)
        {
            // A disposed callback is skipped, leaving the download unanswered.
            if (!callback.IsDisposed)
            {
                callback.Continue(downloadItem.SuggestedFileName, showDialog: true);
            }
        }

        public void OnDownloadUpdated(IBrowser chromiumWebBrowser, DownloadItem downloadItem, IDownloadItemCallback callback)
        {
            if (downloadItem.IsComplete)
            {
                Console.WriteLine("Downloaded: " + downloadItem.FullPath);
            }
        }
    }
}
