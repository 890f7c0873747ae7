/*
 * The common surface of a browser control: navigation, editing and zoom commands, cookie access,
 * script execution and binding, and events for loading, dialogs, certificates and downloads. Each
 * command property has a matching method, so a host can bind in XAML or call from code.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using TORREBEX.WPF.WebBrowser.CefSharp63;

namespace TORREBEX.WPF.WebBrowser
{
    /// <summary>
    /// What the engines behind HsWebBrowser have in common.
    /// </summary>
    public interface IWpfWebBrowser
    {
        string Address { get; set; }

        ICommand BackCommand { get; }

        ICommand CleanupCommand { get; }

        ICommand CloseDevToolsCommand { get; }

        ICommand CopyCommand { get; }

        ICommand CutCommand { get; }

        /// <summary>
        /// Exposed so subscribers can marshal back to the UI thread. Chromium raises several of
        /// these events on engine threads.
        /// </summary>
        Dispatcher Dispatcher { get; }

        ICommand ForwardCommand { get; }

        bool IgnoreServerErrorPage { get; set; }

        bool IsBrowserInitialized { get; }

        bool IsLoading { get; }

        ICommand PasteCommand { get; }

        ICommand PrintCommand { get; }

        ICommand RedoCommand { get; }

        ICommand ReloadCommand { get; }

        ICommand SelectAllCommand { get; }

        ICommand ShowDevToolsCommand { get; }

        string StartUrl { get; set; }

        ICommand StopCommand { get; }

        string Title { get; }

        string TooltipText { get; }

        ICommand UndoCommand { get; }

        ICommand ViewSourceCommand { get; }

        ICommand ZoomInCommand { get; }

        /// <summary>
        /// Zero is the default level that ZoomReset returns to; ZoomIn and ZoomOut move by
        /// ZoomLevelIncrement.
        /// </summary>
        double ZoomLevel { get; set; }

        double ZoomLevelIncrement { get; set; }

        ICommand ZoomOutCommand { get; }

        ICommand ZoomResetCommand { get; }

        bool CanGoForward { get; }

        bool CanGoBack { get; }

        event EventHandler<CefConsoleMessageEventArgs> ConsoleMessage;
        event EventHandler<CefLoadEndEventArgs> FrameLoadEnd;
        event EventHandler<CefLoadStartEventArgs> FrameLoadStart;
        event EventHandler<CefLoadErrorEventArgs> LoadError;
        event EventHandler<CefLoadingStateChangedEventArgs> LoadingStateChanged;
        event EventHandler<CefStatusMessageEventArgs> StatusMessage;
        event EventHandler<BeforePopupEventArgs> BeforePopupEvent;
        event EventHandler<BeforeResourceLoadEventArgs> BeforeResourceLoad;
        event EventHandler<CefCertificateErrorEventArgs> CertificateError;
        event EventHandler<CefCertInfoEventArgs> CertificateSelected;
        event EventHandler<DownloadEventArgs> DownloadCompleted;
        event EventHandler<DownloadEventArgs> DownloadUpdated;
        event EventHandler<JsAlertEventArgs> JsAlert;
        event EventHandler<JsConfirmEventArgs> JsConfirm;
        /// <summary>
        /// These property-changed events carry both the old and the new value of the property.
        /// </summary>
        event DependencyPropertyChangedEventHandler AddressChanged;
        event DependencyPropertyChangedEventHandler IsBrowserInitializedChanged;
        event EventHandler<CefRenderingEventArgs> Rendering;
        event DependencyPropertyChangedEventHandler TitleChanged;

        void Back();

        void Cleanup();

        void CloseDevTools();

        void Copy();

        void Cut();

        /// <summary>
        /// Returns true only when at least one cookie was actually deleted.
        /// </summary>
        bool DeleteAllCookies();

        bool DeleteCookie(string cookieName);

        void ExecuteJavaScriptAsync(string script);

        void ExecuteJavaScriptMethodAsync(string method, string args);

        void Forward();

        List<CefCookie> GetCookies();

        /// <summary>
        /// Returns null when no cookie has the name; with duplicates across domains, Chromium
        /// returns the first one found.
        /// </summary>
        string GetCookieValue(string name);

        void Paste();

        void Print();

        void PrintToPdf(string path);

        void Redo();

        void Reload();

        void SelectAll();

        /// <summary>
        /// Chromium stores the cookie for the current Address, so set it after navigating to the
        /// site.
        /// </summary>
        bool SetCookie(CefCookie cookie);

        void ShowDevTools();

        void Stop();

        void Undo();

        void ViewSource();

        void ZoomIn();

        void ZoomOut();

        void ZoomReset();

        void Load(string url);

        /// <summary>
        /// Chromium loads the HTML as a base64 data URL, so relative links in it have no site base
        /// to resolve against.
        /// </summary>
        void LoadString(string html);

        /// <summary>
        /// camelCaseJavascriptNames defaults to true, which in CefSharp exposes a member DoWork to
        /// scripts as doWork.
        /// </summary>
        void RegisterJsObject(string name, object objectToBind, bool camelCaseJavascriptNames = true);

        void RegisterAsyncJsObject(string name, object objectToBind, bool camelCaseJavascriptNames = true);

        /// <summary>
        /// Chromium returns null until a file dialog has been confirmed.
        /// </summary>
        string GetLastInputFilePath();
    }
}
