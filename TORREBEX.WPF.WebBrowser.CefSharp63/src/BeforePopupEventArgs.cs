using System;

namespace TORREBEX.WPF.WebBrowser.CefSharp63
{
    /// <summary>
    /// Setting Handled to true stops the popup.
    /// </summary>
    public class BeforePopupEventArgs : EventArgs
    {
        public BeforePopupEventArgs(string targetUrl)
        {
            TargetUrl = targetUrl;
        }

        public string TargetUrl { get; private set; }

        public bool Handled { get; set; }
    }
}
