/*
 * Carries a page's alert text and origin URL to JsAlert; the page resumes once the handlers
 * return.
 */
using System;

namespace TORREBEX.WPF.WebBrowser.CefSharp63
{
    public class JsAlertEventArgs : EventArgs
    {
        public JsAlertEventArgs(string url, string message)
        {
            Url = url;
            Message = message;
        }

        public string Url { get; private set; }

        public string Message { get; private set; }
    }
}
