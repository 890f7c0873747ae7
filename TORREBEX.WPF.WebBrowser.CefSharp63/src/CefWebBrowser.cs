/*
 * Wraps a Chromium control as a WPF content control that implements IWpfWebBrowser, and lays a
 * find-in-page bar over it. Most properties, commands and methods forward straight to the inner
 * control. Some events are re-raised by private handlers subscribed in the constructor, which wrap
 * CefSharp's arguments into this library's Cef* argument types. Other events use custom add and
 * remove accessors that attach subscribers directly to the inner control. Ctrl+F pressed in the
 * browser shows the search bar, and its text box and buttons drive Chromium's Find and
 * StopFinding.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using CefSharp;
using TORREBEX.WPF.WebBrowser;
using System.Net;

namespace TORREBEX.WPF.WebBrowser.CefSharp63
{
    /// <summary>
    /// Loading-state arguments that also carry the browser whose state changed; the forwarding
    /// handler below passes the inner Chromium control here, not this wrapper.
    /// </summary>
    public class CefLoadingStateChangedEventArgs : LoadingStateChangeEventArgs
    {
        public CefSharp.IWebBrowser Browser
        {
            get; private set;
        }

        public CefLoadingStateChangedEventArgs(CefSharp.IWebBrowser browser, bool isLoading, bool canGoBack, bool canGoForward) : base(isLoading, canGoBack, canGoForward)
        {
            Browser = browser;
        }
    }

    /// <summary>
    /// Plain settable bag holding an error page's content, its URL and a Handled flag.
    /// </summary>
    public class BeforeLoadErrorPageEventArgs : EventArgs
    {
        public string ErrorPageContent { get; set; }

        public string Url { get; set; }

        public bool Handled { get; set; }
    }

    /// <summary>
    /// Plain settable bag describing an external protocol launch; UserNoticeHandled and Allow start
    /// false and change only when a handler sets them.
    /// </summary>
    public class BeforeProtocolExecutionEventArgs : EventArgs
    {
        public BeforeProtocolExecutionEventArgs()
        {
            UserNoticeHandled = false;
            Allow = false;
        }
        public string Url { get; set; }

        public string Protocol { get; set; }

        public string Program { get; set; }

        public bool UserNoticeHandled { get; set; }

        public bool Allow { get; set; }
    }

    public class CefWebBrowser : ContentControl, IWpfWebBrowser, IDisposable
    {
        /// <summary>
        /// The hosted browser, created once in the constructor; every forwarded member below goes
        /// through this instance.
        /// </summary>
        private readonly Chromium _browser;
        /// <summary>
        /// Find bar laid over the browser; it starts collapsed and only Ctrl+F makes it visible.
        /// </summary>
        private SearchControls SearchControl;
        public CefWebBrowser()
        {
            _browser = new Chromium();
            SearchControl = new SearchControls();
            // Right and top alignment with this margin keep the bar in the browser's top-right
            // corner, 5 pixels down and 20 from the right edge, instead of stretching it across
            // the page.
            SearchControl.HorizontalAlignment = HorizontalAlignment.Right;
            SearchControl.VerticalAlignment = VerticalAlignment.Top;
            SearchControl.Margin = new Thickness(0, 5, 20, 0);
            SearchControl.Visibility = Visibility.Collapsed;
            SearchControl.btnClose.Click += BtnClose_Click;
            SearchControl.btnUP.Click += BtnUP_Click;
            SearchControl.btnDown.Click += BtnDown_Click;
            SearchControl.txtSearch.TextChanged += TxtSearch_TextChanged;
            // Enter is caught in PreviewKeyDown, before the text box handles the key itself.
            SearchControl.txtSearch.PreviewKeyDown += TxtSearch_PreviewKeyDown;
            // Both children share the grid's single cell, and the search bar is added second so
            // that it draws on top of the browser.
            Grid g = new Grid();
            g.UseLayoutRounding = true;
            g.Children.Add(_browser);
            g.Children.Add(SearchControl);
            Content = g;

            // These subscriptions feed the private handlers below, which re-raise each event
            // through this control's own events; removing one would silence the matching public
            // event.
            _browser.ConsoleMessage += _browser_ConsoleMessage;
            _browser.FrameLoadEnd += _browser_FrameLoadEnd;
            _browser.FrameLoadStart += _browser_FrameLoadStart;
            _browser.LoadError += _browser_LoadError;
            _browser.LoadingStateChanged += _browser_LoadingStateChanged;
            _browser.StatusMessage += _browser_StatusMessage;
            _browser.BeforePopupEvent += _browser_BeforePopupEvent;
            _browser.BeforeResourceLoad += _browser_BeforeResourceLoad;
            // Ctrl+F is watched in the browser's tunnelling PreviewKeyDown, so the shortcut is
            // seen before the page content handles the key; the event is not marked handled.
            _browser.PreviewKeyDown += _browser_PreviewKeyDown;
        }

        /// <summary>
        /// Enter searches again with the third Find argument set to true, the same value the Down
        /// button uses, while Up and typing pass false; an empty box is ignored, so no empty search
        /// reaches Find.
        /// </summary>
        private void TxtSearch_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                if (string.IsNullOrEmpty(SearchControl.txtSearch.Text))
                    return;
                _browser.Find(0, SearchControl.txtSearch.Text, true, false, false);
            }
        }

        /// <summary>
        /// Searches as the user types; clearing the box calls StopFinding(true) instead of
        /// searching for an empty string.
        /// </summary>
        private void TxtSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(SearchControl.txtSearch.Text))
            {
                _browser.StopFinding(true);
                return;
            }
            _browser.Find(0, SearchControl.txtSearch.Text, false, false, false);
        }

        /// <summary>
        /// Down and Up differ only in the third Find argument; both then give focus back to the
        /// text box so that Enter keeps working after a click.
        /// </summary>
        private void BtnDown_Click(object sender, RoutedEventArgs e)
        {
            _browser.Find(0, SearchControl.txtSearch.Text, true, false, false);
            SearchControl.txtSearch.Focus();
        }

        private void BtnUP_Click(object sender, RoutedEventArgs e)
        {
            _browser.Find(0, SearchControl.txtSearch.Text, false, false, false);
            SearchControl.txtSearch.Focus();
        }

        /// <summary>
        /// Closing stops the search, hides the bar and gives keyboard focus back to the browser;
        /// the typed text is kept and runs again the next time Ctrl+F opens the bar.
        /// </summary>
        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            _browser.StopFinding(true);
            SearchControl.Visibility = Visibility.Collapsed;
            _browser.Focus();
        }

        private void _browser_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Only the left Control key is checked, so Right Ctrl+F does not open the bar.
            if (e.Key == Key.F && e.KeyboardDevice.IsKeyDown(Key.LeftCtrl))
            {
                SearchControl.Visibility = Visibility.Visible;
                // Reopening the bar with text already in the box runs that search again at once.
                if (!string.IsNullOrEmpty(SearchControl.txtSearch.Text))
                {
                    _browser.Find(0, SearchControl.txtSearch.Text, false, false, false);
                }
                // Focus moves to the text box so that typing goes into the search field straight
                // after Ctrl+F.
                SearchControl.txtSearch.Focus();
            }
        }

        /// <summary>
        /// These two handlers pass CefSharp's own argument object through unchanged, so subscribers
        /// receive the same instance the inner control raised and can set values on it.
        /// </summary>
        private void _browser_BeforeResourceLoad(object sender, BeforeResourceLoadEventArgs e)
        {
            if (BeforeResourceLoad != null)
            {
                BeforeResourceLoad.Invoke(sender, e);
            }
        }
        private void _browser_BeforePopupEvent(object sender, BeforePopupEventArgs e)
        {
            if (BeforePopupEvent != null)
            {
                BeforePopupEvent.Invoke(sender, e);
            }
        }

        /// <summary>
        /// The remaining handlers build new Cef* argument objects. The sender stays the inner
        /// Chromium control, while the status, error and frame-load arguments carry this wrapper as
        /// their browser.
        /// </summary>
        private void _browser_StatusMessage(object sender, CefSharp.StatusMessageEventArgs e)
        {
            if (StatusMessage != null)
            {
                StatusMessage.Invoke(sender, new CefStatusMessageEventArgs(this, e.Value));
            }
        }

        /// <summary>
        /// Unlike the status, error and frame-load arguments, these carry the inner Chromium
        /// control rather than this wrapper.
        /// </summary>
        private void _browser_LoadingStateChanged(object sender, CefSharp.LoadingStateChangedEventArgs e)
        {
            if (LoadingStateChanged != null)
            {
                // IsLoading, CanGoBack and CanGoForward are passed in this order and must match
                // the parameter order of CefLoadingStateChangedEventArgs.
                LoadingStateChanged.Invoke(sender, new CefLoadingStateChangedEventArgs(_browser, e.IsLoading, e.CanGoBack, e.CanGoForward));
            }
        }

        private void _browser_LoadError(object sender, CefSharp.LoadErrorEventArgs e)
        {
            if (LoadError != null)
            {
                LoadError.Invoke(sender, new CefLoadErrorEventArgs(this, e.ErrorCode, e.ErrorText, e.FailedUrl));
            }
        }

        private void _browser_FrameLoadStart(object sender, CefSharp.FrameLoadStartEventArgs e)
        {
            if (FrameLoadStart != null)
            {
                FrameLoadStart.Invoke(sender, new CefLoadStartEventArgs(this, e.Url));
            }
        }

        private void _browser_FrameLoadEnd(object sender, CefSharp.FrameLoadEndEventArgs e)
        {
            if (FrameLoadEnd != null)
            {
                FrameLoadEnd.Invoke(sender, new CefLoadEndEventArgs(this, e.HttpStatusCode, e.Url));
            }
        }

        /// <summary>
        /// Console arguments get only the message, source and line, with no browser reference.
        /// </summary>
        private void _browser_ConsoleMessage(object sender, CefSharp.ConsoleMessageEventArgs e)
        {
            if (ConsoleMessage != null)
            {
                ConsoleMessage.Invoke(sender, new CefConsoleMessageEventArgs(e.Message, e.Source, e.Line));
            }
        }

        public string Address
        {
            get
            {
                return _browser.Address;
            }

            set
            {
                _browser.Address = value;
            }
        }
        /// <summary>
        /// Command properties return the inner control's ICommand instances, so binding to them
        /// here is the same as binding to the inner control.
        /// </summary>
        public ICommand BackCommand
        {
            get
            {
                return _browser.BackCommand;
            }
        }

        public ICommand CleanupCommand
        {
            get
            {
                return _browser.CleanupCommand;
            }
        }

        public ICommand CloseDevToolsCommand
        {
            get
            {
                return _browser.CloseDevToolsCommand;
            }
        }

        public ICommand CopyCommand
        {
            get
            {
                return _browser.CopyCommand;
            }
        }

        public ICommand CutCommand
        {
            get
            {
                return _browser.CutCommand;
            }
        }

        /// <summary>
        /// Returns the inner control's dispatcher rather than the one this ContentControl inherits;
        /// this member hides the inherited Dispatcher.
        /// </summary>
        public Dispatcher Dispatcher
        {
            get
            {
                return _browser.Dispatcher;
            }
        }

        public ICommand ForwardCommand
        {
            get
            {
                return _browser.ForwardCommand;
            }
        }

        public bool IgnoreServerErrorPage
        {
            get
            {
                return _browser.IgnoreServerErrorPage;
            }

            set
            {
                _browser.IgnoreServerErrorPage = value;
            }
        }

        public bool IsBrowserInitialized
        {
            get
            {
                return _browser.IsBrowserInitialized;
            }
        }

        public bool IsLoading
        {
            get
            {
                return _browser.IsLoading;
            }
        }

        public ICommand PasteCommand
        {
            get
            {
                return _browser.PasteCommand;
            }
        }

        public ICommand PrintCommand
        {
            get
            {
                return _browser.PrintCommand;
            }
        }

        public ICommand RedoCommand
        {
            get
            {
                return _browser.RedoCommand;
            }
        }

        public ICommand ReloadCommand
        {
            get
            {
                return _browser.ReloadCommand;
            }
        }

        public ICommand SelectAllCommand
        {
            get
            {
                return _browser.SelectAllCommand;
            }
        }

        public ICommand ShowDevToolsCommand
        {
            get
            {
                return _browser.ShowDevToolsCommand;
            }
        }

        /// <summary>
        /// Besides storing the start URL, the setter navigates when nothing has been shown yet.
        /// With Address null, empty or "about:blank", setting StartUrl to a page also sets Address
        /// to it, while a browser already showing a page keeps its address.
        /// </summary>
        public string StartUrl
        {
            get
            {
                return _browser.StartUrl;
            }

            set
            {
                _browser.StartUrl = value;
                if (string.IsNullOrEmpty(Address) || Address == "about:blank")
                {
                    Address = value;
                }
            }
        }

        public ICommand StopCommand
        {
            get
            {
                return _browser.StopCommand;
            }
        }

        public string Title
        {
            get
            {
                return _browser.Title;
            }
        }

        public string TooltipText
        {
            get
            {
                return _browser.TooltipText;
            }
        }

        public ICommand UndoCommand
        {
            get
            {
                return _browser.UndoCommand;
            }
        }

        public ICommand ViewSourceCommand
        {
            get
            {
                return _browser.ViewSourceCommand;
            }
        }

        public ICommand ZoomInCommand
        {
            get
            {
                return _browser.ZoomInCommand;
            }
        }

        public double ZoomLevel
        {
            get
            {
                return _browser.ZoomLevel;
            }

            set
            {
                _browser.ZoomLevel = value;
            }
        }

        public double ZoomLevelIncrement
        {
            get
            {
                return _browser.ZoomLevelIncrement;
            }

            set
            {
                _browser.ZoomLevelIncrement = value;
            }
        }

        public ICommand ZoomOutCommand
        {
            get
            {
                return _browser.ZoomOutCommand;
            }
        }

        public ICommand ZoomResetCommand
        {
            get
            {
                return _browser.ZoomResetCommand;
            }
        }

        public bool CanGoForward
        {
            get
            {
                return _browser.CanGoForward;
            }
        }

        public bool CanGoBack
        {
            get
            {
                return _browser.CanGoBack;
            }
        }

        /// <summary>
        /// Field-style events raised only by the forwarding handlers above; each handler checks for
        /// null first, so an event with no subscribers is skipped.
        /// </summary>
        public event EventHandler<CefConsoleMessageEventArgs> ConsoleMessage;
        public event EventHandler<CefLoadEndEventArgs> FrameLoadEnd;
        public event EventHandler<CefLoadStartEventArgs> FrameLoadStart;
        public event EventHandler<CefLoadErrorEventArgs> LoadError;
        public event EventHandler<CefLoadingStateChangedEventArgs> LoadingStateChanged;
        public event EventHandler<CefStatusMessageEventArgs> StatusMessage;
        public event EventHandler<BeforePopupEventArgs> BeforePopupEvent;
        public event EventHandler<BeforeResourceLoadEventArgs> BeforeResourceLoad;
        /// <summary>
        /// From here on the events use custom accessors that attach handlers straight to the inner
        /// control, so this wrapper stores no delegates and handlers receive whatever sender the
        /// inner control uses.
        /// </summary>
        public event EventHandler<CefCertificateErrorEventArgs> CertificateError
        {
            add
            {
                _browser.CertificateError += value;
            }
            remove
            {
                _browser.CertificateError -= value;
            }
        }

        public event EventHandler<CefCertInfoEventArgs> CertificateSelected
        {
            add
            {
                _browser.CertificateSelected += value;
            }
            remove
            {
                _browser.CertificateSelected -= value;
            }
        }

        public event EventHandler<DownloadEventArgs> DownloadCompleted
        {
            add
            {
                _browser.DownloadCompleted += value;
            }
            remove
            {
                _browser.DownloadCompleted -= value;
            }
        }

        public event EventHandler<DownloadEventArgs> DownloadUpdated
        {
            add
            {
                _browser.DownloadUpdated += value;
            }
            remove
            {
                _browser.DownloadUpdated -= value;
            }
        }

        public event EventHandler<JsAlertEventArgs> JsAlert
        {
            add
            {
                _browser.JsAlert += value;
            }
            remove
            {
                _browser.JsAlert -= value;
            }
        }

        public event EventHandler<JsConfirmEventArgs> JsConfirm
        {
            add
            {
                _browser.JsConfirm += value;
            }
            remove
            {
                _browser.JsConfirm -= value;
            }
        }
        /// <summary>
        /// Dependency-property change events from the inner control are forwarded the same way, so
        /// e.OldValue and e.NewValue come from the inner control's properties.
        /// </summary>
        public event DependencyPropertyChangedEventHandler AddressChanged
        {
            add
            {
                _browser.AddressChanged += value;
            }
            remove
            {
                _browser.AddressChanged -= value;
            }
        }

        public event DependencyPropertyChangedEventHandler IsBrowserInitializedChanged
        {
            add
            {
                _browser.IsBrowserInitializedChanged += value;
            }
            remove
            {
                _browser.IsBrowserInitializedChanged -= value;
            }
        }

        public event EventHandler<CefRenderingEventArgs> Rendering
        {
            add
            {
                _browser.Rendering += value;
            }
            remove
            {
                _browser.Rendering -= value;
            }
        }

        public event DependencyPropertyChangedEventHandler TitleChanged
        {
            add
            {
                _browser.TitleChanged += value;
            }
            remove
            {
                _browser.TitleChanged -= value;
            }
        }

        /// <summary>
        /// From here on, methods call straight through to the inner control and return its result
        /// unchanged.
        /// </summary>
        public void Back()
        {
            _browser.Back();
        }

        public void Cleanup()
        {
            _browser.Cleanup();
        }

        public void CloseDevTools()
        {
            _browser.CloseDevTools();
        }

        public void Copy()
        {
            _browser.Copy();
        }

        public void Cut()
        {
            _browser.Cut();
        }

        public bool DeleteAllCookies()
        {
            return _browser.DeleteAllCookies();
        }

        public bool DeleteCookie(string cookieName)
        {
            return _browser.DeleteCookie(cookieName);
        }

        public void ExecuteJavaScriptAsync(string script)
        {
            _browser.ExecuteJavaScriptAsync(script);
        }

        public void ExecuteJavaScriptMethodAsync(string method, string args)
        {
            _browser.ExecuteJavaScriptMethodAsync(method, args);
        }

        public void Forward()
        {
            _browser.Forward();
        }

        public List<CefCookie> GetCookies()
        {
            return _browser.GetCookies();
        }

        public string GetCookieValue(string name)
        {
            return _browser.GetCookieValue(name);
        }

        public void Paste()
        {
            _browser.Paste();
        }

        public void Print()
        {
            _browser.Print();
        }

        public void PrintToPdf(string path)
        {
            _browser.PrintToPdf(path);
        }

        public void Redo()
        {
            _browser.Redo();
        }

        public void Reload()
        {
            _browser.Reload();
        }

        public void SelectAll()
        {
            _browser.SelectAll();
        }

        public bool SetCookie(CefCookie cookie)
        {
            return _browser.SetCookie(cookie);
        }

        public void ShowDevTools()
        {
            _browser.ShowDevTools();
        }

        public void Stop()
        {
            _browser.Stop();
        }

        public void Undo()
        {
            _browser.Undo();
        }

        public void ViewSource()
        {
            _browser.ViewSource();
        }

        public void ZoomIn()
        {
            _browser.ZoomIn();
        }

        public void ZoomOut()
        {
            _browser.ZoomOut();
        }

        public void ZoomReset()
        {
            _browser.ZoomReset();
        }

        /// <summary>
        /// Load navigates directly and, unlike StartUrl, does not look at the current address.
        /// </summary>
        public void Load(string url)
        {
            _browser.Load(url);
        }

        public void LoadString(string html)
        {
            _browser.LoadString(html);
        }

        /// <summary>
        /// Binds with CefSharp's BindingOptions.DefaultBinder.
        /// </summary>
        public void RegisterJsObject(string name, object objectToBind, bool camelCaseJavascriptNames = true)
        {
            _browser.RegisterJsObject(name, objectToBind, CefSharp.BindingOptions.DefaultBinder);
        }

        public void RegisterAsyncJsObject(string name, object objectToBind, bool camelCaseJavascriptNames = true)
        {
            _browser.RegisterAsyncJsObject(name, objectToBind, CefSharp.BindingOptions.DefaultBinder);
        }

        /// <summary>
        /// Checks IsDisposed first, so a second Dispose call, or one made after the inner control
        /// was disposed elsewhere, does not dispose it again.
        /// </summary>
        public void Dispose()
        {
            if (!_browser.IsDisposed)
            {
                _browser.Dispose();
            }
        }

        public string GetLastInputFilePath()
        {
            return _browser.GetLastInputFilePath();
        }
    }
}
