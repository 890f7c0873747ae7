using System;

namespace TORREBEX.WPF.WebBrowser.CefSharp63
{
    /// <summary>
    /// Result is the page's answer: true for OK.
    /// </summary>
    public class JsConfirmEventArgs : EventArgs
    {
        public JsConfirmEventArgs(string url, string message)
        {
            Url = url;
            Message = message;
        }

        public string Url { get; private set; }

        public string Message { get; private set; }

        public bool Result { get; set; }
    }
}
