/*
 * Wraps one download snapshot for Chromium's DownloadUpdated and DownloadCompleted events, which
 * may share a single instance.
 */
using TORREBEX.WPF.WebBrowser;
using System;

namespace TORREBEX.WPF.WebBrowser.CefSharp63
{
    public class DownloadEventArgs : EventArgs
    {
        public DownloadEventArgs(CefDownloadItem item)
        {
            Item = item;
        }

        public CefDownloadItem Item { get; private set; }
    }
}
