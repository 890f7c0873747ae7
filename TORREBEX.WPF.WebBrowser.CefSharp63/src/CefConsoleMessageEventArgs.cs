using System;

namespace TORREBEX.WPF.WebBrowser.CefSharp63
{
    /// <summary>
    /// A console message from the page, with its script source and line.
    /// </summary>
    public class CefConsoleMessageEventArgs : EventArgs
    {
        public CefConsoleMessageEventArgs(string message, string source, int line)
        {
            Message = message;
            Source = source;
            Line = line;
        }

        public string Message { get; private set; }

        public string Source { get; private set; }

        public int Line { get; private set; }
    }
}
