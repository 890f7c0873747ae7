using TORREBEX.WPF.WebBrowser;

namespace TORREBEX.WPF.WebBrowser.CefSharp63
{
    public class CefLoadErrorEventArgs : LoadErrorEventArgs
    {
        public CefLoadErrorEventArgs(IWpfWebBrowser browser, CefSharp.CefErrorCode errorCode, string errorText, string failedUrl)
        {
            Browser = browser;
            // The engine's error code is cast to the host's CefErrorCode; the numeric value is
            // kept.
            ErrorCode = (CefErrorCode)errorCode;
            ErrorText = errorText;
            Url = failedUrl;
        }

        public IWpfWebBrowser Browser { get; private set; }
    }
}
