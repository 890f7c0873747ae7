// Stand-in for CefSharp 63: the engine-neutral browser interface and the event args that the
// browser control raises, with the members that their readers use.
using System;

namespace CefSharp
{
    public interface IWebBrowser : IDisposable
    {
    }

    public class BindingOptions
    {
        public static BindingOptions DefaultBinder
        {
            get { return new BindingOptions(); }
        }
    }

    /// <summary>
    /// No constructor sets these, so every args class here keeps null, zero and false, unlike
    /// CefSharp, whose engine fills them.
    /// </summary>
    public class ConsoleMessageEventArgs : EventArgs
    {
        public string Message { get; private set; }
        public string Source { get; private set; }
        public int Line { get; private set; }
    }

    public class FrameLoadStartEventArgs : EventArgs
    {
        public string Url { get; private set; }
    }

    public class FrameLoadEndEventArgs : EventArgs
    {
        public int HttpStatusCode { get; private set; }
        public string Url { get; private set; }
    }

    public class LoadErrorEventArgs : EventArgs
    {
        public CefErrorCode ErrorCode { get; private set; }
        public string ErrorText { get; private set; }
        public string FailedUrl { get; private set; }
    }

    public class LoadingStateChangedEventArgs : EventArgs
    {
        public bool CanGoBack { get; private set; }
        public bool CanGoForward { get; private set; }
        public bool IsLoading { get; private set; }
    }

    public class StatusMessageEventArgs : EventArgs
    {
        public string Value { get; private set; }
    }
}
