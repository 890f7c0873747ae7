using TORREBEX.WPF.WebBrowser;
using System;

namespace TORREBEX.WPF.WebBrowser.CefSharp63
{
    /// <summary>
    /// Status text from the engine, with the browser that raised it.
    /// </summary>
    public class CefStatusMessageEventArgs : EventArgs
    {
        public CefStatusMessageEventArgs(IWpfWebBrowser browser, string value)
        {
            Browser = browser;
            Value = value;
        }

        public IWpfWebBrowser Browser { get; private set; }

        public string Value { get; private set; }
    }
}
