using CefSharp;
using System;

namespace TORREBEX.WPF.WebBrowser.CefSharp63
{
    /// <summary>
    /// Setting Cancel to true cancels the request.
    /// </summary>
    public class BeforeResourceLoadEventArgs : EventArgs
    {
        public BeforeResourceLoadEventArgs(IRequest request)
        {
            Request = request;
        }

        public IRequest Request { get; private set; }

        public bool Cancel { get; set; }
    }
}
