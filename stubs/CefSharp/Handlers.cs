// Stand-in for CefSharp 63: the handler and callback interfaces that the browser control
// implements or calls, each with only those methods, and the types they carry.
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;

namespace CefSharp
{
    public enum CefErrorCode
    {
        None = 0,
        Failed = -2,
        Aborted = -3,
        TimedOut = -7,
        ConnectionRefused = -102,
        NameNotResolved = -105
    }

    /// <summary>
    /// Has no ContinueAsync value, unlike CefSharp, where a handler may return it and answer later
    /// through the callback.
    /// </summary>
    public enum CefReturnValue
    {
        Cancel = 0,
        Continue = 1
    }

    /// <summary>
    /// Has no Prompt value, unlike CefSharp, which passes Prompt for a dialog that asks the user
    /// for text.
    /// </summary>
    public enum CefJsDialogType
    {
        Alert = 0,
        Confirm = 1
    }

    public class DownloadItem
    {
        public bool IsValid { get; set; }
        public bool IsInProgress { get; set; }
        public bool IsComplete { get; set; }
        public bool IsCancelled { get; set; }
        public long CurrentSpeed { get; set; }
        public int PercentComplete { get; set; }
        public long TotalBytes { get; set; }
        public long ReceivedBytes { get; set; }
        public DateTime? StartTime { get; set; }
        public DateTime? EndTime { get; set; }
        public string FullPath { get; set; }
        public int Id { get; set; }
        public string Url { get; set; }
        public string SuggestedFileName { get; set; }
        public string ContentDisposition { get; set; }
        public string MimeType { get; set; }
    }

    public interface ILifeSpanHandler
    {
        bool OnBeforePopup(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, string targetUrl, out IWebBrowser newBrowser);
    }

    public interface IRequestHandler
    {
        CefReturnValue OnBeforeResourceLoad(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, IRequestCallback callback);
        bool OnCertificateError(IWebBrowser chromiumWebBrowser, IBrowser browser, CefErrorCode errorCode, string requestUrl, IRequestCallback callback);
        bool OnSelectClientCertificate(IWebBrowser chromiumWebBrowser, IBrowser browser, bool isProxy, string host, int port, X509Certificate2Collection certificates, ISelectClientCertificateCallback callback);
        bool GetAuthCredentials(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, bool isProxy, string host, int port, string realm, string scheme, IAuthCallback callback);
    }

    public interface IDownloadHandler
    {
        void OnBeforeDownload(IWebBrowser chromiumWebBrowser, IBrowser browser, DownloadItem downloadItem, IBeforeDownloadCallback callback);
        void OnDownloadUpdated(IWebBrowser chromiumWebBrowser, IBrowser browser, DownloadItem downloadItem);
    }

    public interface IJsDialogHandler
    {
        bool OnJSDialog(IWebBrowser chromiumWebBrowser, IBrowser browser, string originUrl, CefJsDialogType dialogType, string messageText, IJsDialogCallback callback);
    }

    public interface IDialogHandler
    {
        bool OnFileDialog(IWebBrowser chromiumWebBrowser, IBrowser browser, string title, string defaultFilePath, int selectedAcceptFilter, IFileDialogCallback callback);
    }

    public interface IRequestCallback
    {
        void Continue(bool allow);
    }

    public interface ISelectClientCertificateCallback
    {
        void Select(X509Certificate2 cert);
    }

    public interface IAuthCallback
    {
        void Continue(string username, string password);
    }

    public interface IBeforeDownloadCallback
    {
        void Continue(string downloadPath, bool showDialog);
    }

    public interface IJsDialogCallback
    {
        void Continue(bool success);
    }

    public interface IFileDialogCallback
    {
        void Continue(int selectedAcceptFilter, List<string> filePaths);
        void Cancel();
    }
}
