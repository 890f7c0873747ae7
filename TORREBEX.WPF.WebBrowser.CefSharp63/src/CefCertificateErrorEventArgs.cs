using TORREBEX.WPF.WebBrowser;
using System;

namespace TORREBEX.WPF.WebBrowser.CefSharp63
{
    /// <summary>
    /// Setting Ignore to true loads the page despite the error.
    /// </summary>
    public class CefCertificateErrorEventArgs : EventArgs
    {
        public CefCertificateErrorEventArgs(string url, CefErrorCode errorCode)
        {
            Url = url;
            ErrorCode = errorCode;
        }

        public string Url { get; private set; }

        public CefErrorCode ErrorCode { get; private set; }

        public bool Ignore { get; set; }
    }
}
