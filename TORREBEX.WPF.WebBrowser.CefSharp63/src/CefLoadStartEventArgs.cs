using TORREBEX.WPF.WebBrowser;
using System;

namespace TORREBEX.WPF.WebBrowser.CefSharp63
{
    /// <summary>
    /// Start of a frame load; Url is the address being loaded.
    /// </summary>
    public class CefLoadStartEventArgs : EventArgs
    {
        public CefLoadStartEventArgs(IWpfWebBrowser browser, string url)
        {
            Browser = browser;
            Url = url;
        }

        public IWpfWebBrowser Browser { get; private set; }

        public string Url { get; private set; }
    }
}
