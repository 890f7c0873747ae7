/*
 * Carries the HTTP status code and, optionally, the URL of a finished load; both are set only
 * through a constructor.
 */
using System;

namespace TORREBEX.WPF.WebBrowser.CefSharp63
{
    public class LoadEndEventArgs : EventArgs
    {
        /// <summary>
        /// HTTP status code.
        /// </summary>
        public int HttpStatusCode
        {
            get;
            private set;
        }

        /// <summary>
        /// Url stays null when this overload is used.
        /// </summary>
        public LoadEndEventArgs(int httpStatusCode)
        {
            HttpStatusCode = httpStatusCode;
        }

        public LoadEndEventArgs(int httpStatusCode, string url)
        {
            HttpStatusCode = httpStatusCode;
            this.Url = url;
        }

        public string Url
        {
            get;private set;
        }
    }
}
