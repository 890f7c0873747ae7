/*
 * Carries the URL, CEF error code and error text of a page load that failed.
 */
using TORREBEX.WPF.WebBrowser;
using System;

namespace TORREBEX.WPF.WebBrowser.CefSharp63
{
    public class LoadErrorEventArgs : EventArgs
    {
        public string Url { get; set; }
        public CefErrorCode ErrorCode { get; set; }
        public string ErrorText { get; set; }
    }
}
