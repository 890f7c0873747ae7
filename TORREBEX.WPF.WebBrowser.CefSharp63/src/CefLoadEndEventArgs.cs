using TORREBEX.WPF.WebBrowser;

namespace TORREBEX.WPF.WebBrowser.CefSharp63
{
    /// <summary>
    /// End of a frame load, carrying the browser that raised it.
    /// </summary>
    public class CefLoadEndEventArgs : LoadEndEventArgs
    {
        public CefLoadEndEventArgs(IWpfWebBrowser browser, int httpStatusCode, string url) : base(httpStatusCode, url)
        {
            Browser = browser;
        }

        public IWpfWebBrowser Browser { get; private set; }
    }
}
