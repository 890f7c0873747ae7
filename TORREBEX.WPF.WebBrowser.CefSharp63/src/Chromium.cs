/*
 * Hosts the engine's WPF control and turns its callbacks into plain events. The constructor
 * installs this instance as each handler. Every callback then builds an argument object, runs the
 * subscribers synchronously, and reads back what they set (Handled, Cancel, Ignore,
 * SelectedCertificate, Result) to answer the engine. Cookie methods go to the process-wide cookie
 * manager and block on its tasks, so they see and change the cookies of every browser, not only
 * this one. The file dialog is the one exchange answered later: it hands off to the WPF dispatcher
 * and stores the chosen file in _lastInputFilePath. Proxy sign-in reads the static ProxyConfig.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Windows;
using System.Windows.Input;
using CefSharp;
using CefSharp.Wpf;
using Microsoft.Win32;
using TORREBEX.WPF.WebBrowser;
using TORREBEX.WPF.WebBrowser.CefSharp63.Proxy;

namespace TORREBEX.WPF.WebBrowser.CefSharp63
{
    /// <summary>
    /// The engine control behind CefWebBrowser. It is its own popup, request, download, JS dialog
    /// and file dialog handler, and raises their callbacks as events with the host's argument
    /// types. The engine calls the handlers on its own threads, so the events are raised there.
    /// </summary>
    public class Chromium : ChromiumWebBrowser, ILifeSpanHandler, IRequestHandler, IDownloadHandler, IJsDialogHandler, IDialogHandler
    {
        /// <summary>
        /// Written only inside the file dialog's dispatcher callback, after the user confirms a
        /// file. It stays null until then and keeps its old value when a later dialog is cancelled.
        /// </summary>
        private string _lastInputFilePath;

        /// <summary>
        /// The handler properties are set here, so every engine callback of the five kinds reaches
        /// this instance. Paint is subscribed so that each painted frame also raises Rendering.
        /// </summary>
        public Chromium()
        {
            LifeSpanHandler = this;
            RequestHandler = this;
            DownloadHandler = this;
            JsDialogHandler = this;
            DialogHandler = this;
            // DelegateCommand always reports CanExecute true, so controls bound to these commands
            // stay enabled even before the browser is ready.
            ShowDevToolsCommand = new DelegateCommand(() => this.ShowDevTools());
            CloseDevToolsCommand = new DelegateCommand(() => this.CloseDevTools());
            Paint += Chromium_Paint;
        }

        public string StartUrl { get; set; }

        public bool IgnoreServerErrorPage { get; set; }

        public ICommand ShowDevToolsCommand { get; private set; }

        public ICommand CloseDevToolsCommand { get; private set; }

        public event EventHandler<BeforePopupEventArgs> BeforePopupEvent;
        public event EventHandler<BeforeResourceLoadEventArgs> BeforeResourceLoad;
        public event EventHandler<CefCertificateErrorEventArgs> CertificateError;
        public event EventHandler<CefCertInfoEventArgs> CertificateSelected;
        /// <summary>
        /// For a finished download, DownloadUpdated and DownloadCompleted both receive the same
        /// argument object, DownloadUpdated first.
        /// </summary>
        public event EventHandler<DownloadEventArgs> DownloadUpdated;
        public event EventHandler<DownloadEventArgs> DownloadCompleted;
        public event EventHandler<JsAlertEventArgs> JsAlert;
        public event EventHandler<JsConfirmEventArgs> JsConfirm;
        public event DependencyPropertyChangedEventHandler AddressChanged;
        public event EventHandler<CefRenderingEventArgs> Rendering;

        public void ZoomIn()
        {
            // No bound is applied here. With an increment of 0.5, three calls from 0 give 1.5, and
            // ZoomOut can go below 0 the same way.
            ZoomLevel += ZoomLevelIncrement;
        }

        public void ZoomOut()
        {
            ZoomLevel -= ZoomLevelIncrement;
        }

        public void ZoomReset()
        {
            // Zero is the engine's default zoom level, so this undoes any number of ZoomIn or
            // ZoomOut steps at once.
            ZoomLevel = 0;
        }

        public void Cleanup()
        {
            // Cleanup and Dispose do the same here; nothing else is released.
            Dispose();
        }

        public List<CefCookie> GetCookies()
        {
            // Result blocks the calling thread until the cookie store has been read. Each call
            // reads all cookies of all hosts, not only those for Address.
            return Cef.GetGlobalCookieManager().VisitAllCookiesAsync().Result.ToCefCookielist();
        }

        /// <summary>
        /// Gives null when no cookie has that name.
        /// </summary>
        public string GetCookieValue(string name)
        {
            // Find takes the first match in list order and compares names case-sensitively. When
            // the same name exists on several domains or paths, only the first one's value is
            // returned.
            var cookie = GetCookies().Find(c => c.Name == name);
            return cookie == null ? null : cookie.Value;
        }

        /// <summary>
        /// The cookie is set for the current Address.
        /// </summary>
        public bool SetCookie(CefCookie cookie)
        {
            // The cookie's target is Address at the time of the call, and Result blocks until the
            // store answers.
            return Cef.GetGlobalCookieManager().SetCookieAsync(Address, cookie.ToCookie()).Result;
        }

        /// <summary>
        /// Deletes the cookies of that name for the current Address; true when one was deleted.
        /// </summary>
        public bool DeleteCookie(string cookieName)
        {
            // The count becomes a bool: two deleted cookies give true, none gives false.
            return Cef.GetGlobalCookieManager().DeleteCookiesAsync(Address, cookieName).Result > 0;
        }

        /// <summary>
        /// Deletes every cookie of every host; true when one was deleted.
        /// </summary>
        public bool DeleteAllCookies()
        {
            return Cef.GetGlobalCookieManager().DeleteCookiesAsync(string.Empty, string.Empty).Result > 0;
        }

        public void ExecuteJavaScriptAsync(string script)
        {
            // The script is sent without waiting for it to run, and no result comes back.
            this.ExecuteScriptAsync(script);
        }

        public void ExecuteJavaScriptMethodAsync(string method, string args)
        {
            // CefSharp encodes args as one JavaScript string literal, not as an argument list. For
            // example, ("alert", "hi") runs alert("hi"), and ("f", "1,2") passes the single string
            // "1,2".
            this.ExecuteScriptAsync(method, args);
        }

        public void PrintToPdf(string path)
        {
            // The returned task is not awaited, so this returns before the PDF is written and no
            // outcome is reported.
            this.PrintToPdfAsync(path);
        }

        public void LoadString(string html)
        {
            // Base64 carries any characters of the HTML through the URL without escaping. For
            // example, "hi" becomes data:text/html;base64,aGk=.
            Load("data:text/html;base64," + Convert.ToBase64String(Encoding.UTF8.GetBytes(html)));
        }

        /// <summary>
        /// The file that the page's last file dialog returned.
        /// </summary>
        public string GetLastInputFilePath()
        {
            return _lastInputFilePath;
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            // The base call runs first, so the control's own handling of the change is done before
            // AddressChanged subscribers run.
            base.OnPropertyChanged(e);
            if (e.Property == AddressProperty && AddressChanged != null)
            {
                AddressChanged(this, e);
            }
        }

        private void Chromium_Paint(object sender, PaintEventArgs e)
        {
            if (Rendering != null)
            {
                // Only the size of the painted frame is passed on, not its pixels.
                Rendering(this, new CefRenderingEventArgs(e.Width, e.Height));
            }
        }

        bool ILifeSpanHandler.OnBeforePopup(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, string targetUrl, out IWebBrowser newBrowser)
        {
            // A null newBrowser leaves popup creation to the engine when nothing is handled.
            // Returning true cancels the popup.
            newBrowser = null;
            var e = new BeforePopupEventArgs(targetUrl);
            if (BeforePopupEvent != null)
            {
                BeforePopupEvent(this, e);
            }
            return e.Handled;
        }

        CefReturnValue IRequestHandler.OnBeforeResourceLoad(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, IRequestCallback callback)
        {
            var e = new BeforeResourceLoadEventArgs(request);
            if (BeforeResourceLoad != null)
            {
                BeforeResourceLoad(this, e);
            }
            // The answer is given through the return value alone, so the request never waits on
            // the callback.
            return e.Cancel ? CefReturnValue.Cancel : CefReturnValue.Continue;
        }

        bool IRequestHandler.OnCertificateError(IWebBrowser chromiumWebBrowser, IBrowser browser, CefSharp.CefErrorCode errorCode, string requestUrl, IRequestCallback callback)
        {
            var e = new CefCertificateErrorEventArgs(requestUrl, (CefErrorCode)errorCode);
            if (CertificateError != null)
            {
                CertificateError(this, e);
            }
            if (!e.Ignore)
            {
                // False makes the engine cancel the request with its certificate error. True,
                // after Continue(true), lets the request go on.
                return false;
            }
            callback.Continue(true);
            return true;
        }

        bool IRequestHandler.OnSelectClientCertificate(IWebBrowser chromiumWebBrowser, IBrowser browser, bool isProxy, string host, int port, X509Certificate2Collection certificates, ISelectClientCertificateCallback callback)
        {
            var e = new CefCertInfoEventArgs(host, certificates);
            if (CertificateSelected != null)
            {
                CertificateSelected(this, e);
            }
            // A subscriber should pick from e.Certificates. Returning true tells the engine that
            // the callback has been answered.
            if (e.SelectedCertificate == null)
            {
                return false;
            }
            callback.Select(e.SelectedCertificate);
            return true;
        }

        /// <summary>
        /// Answers a proxy's sign-in with the user set through SetProxyServer.
        /// </summary>
        bool IRequestHandler.GetAuthCredentials(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, bool isProxy, string host, int port, string realm, string scheme, IAuthCallback callback)
        {
            // Server sign-ins (isProxy false) are always refused here, as are proxy sign-ins when
            // no proxy user is set.
            if (!isProxy || string.IsNullOrEmpty(ProxyConfig.User))
            {
                return false;
            }
            callback.Continue(ProxyConfig.User, ProxyConfig.PassWord);
            return true;
        }

        void IDownloadHandler.OnBeforeDownload(IWebBrowser chromiumWebBrowser, IBrowser browser, DownloadItem downloadItem, IBeforeDownloadCallback callback)
        {
            // Passing true shows the engine's save dialog, prefilled with the server's suggested
            // file name, rather than saving silently.
            callback.Continue(downloadItem.SuggestedFileName, true);
        }

        void IDownloadHandler.OnDownloadUpdated(IWebBrowser chromiumWebBrowser, IBrowser browser, DownloadItem downloadItem)
        {
            var e = new DownloadEventArgs(downloadItem.ToCefDownloadItem());
            if (DownloadUpdated != null)
            {
                DownloadUpdated(this, e);
            }
            // IsComplete is read from the engine's item, so completion is decided before or
            // regardless of what DownloadUpdated subscribers do.
            if (downloadItem.IsComplete && DownloadCompleted != null)
            {
                DownloadCompleted(this, e);
            }
        }

        /// <summary>
        /// With no subscriber for the dialog's kind, the engine shows its own.
        /// </summary>
        bool IJsDialogHandler.OnJSDialog(IWebBrowser chromiumWebBrowser, IBrowser browser, string originUrl, CefJsDialogType dialogType, string messageText, IJsDialogCallback callback)
        {
            if (dialogType == CefJsDialogType.Alert && JsAlert != null)
            {
                JsAlert(this, new JsAlertEventArgs(originUrl, messageText));
                // The page's script resumes only after the subscribers have returned, because
                // Continue is called right after them.
                callback.Continue(true);
                return true;
            }
            if (dialogType == CefJsDialogType.Confirm && JsConfirm != null)
            {
                var e = new JsConfirmEventArgs(originUrl, messageText);
                JsConfirm(this, e);
                // Result starts as false, so a subscriber that never sets it answers the page as
                // Cancel. Prompt and other dialog kinds always fall through to return false.
                callback.Continue(e.Result);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Shows the open-file dialog on the control's thread and keeps the chosen file for
        /// GetLastInputFilePath.
        /// </summary>
        bool IDialogHandler.OnFileDialog(IWebBrowser chromiumWebBrowser, IBrowser browser, string title, string defaultFilePath, int selectedAcceptFilter, IFileDialogCallback callback)
        {
            // BeginInvoke hands the dialog to the UI thread without blocking the engine thread.
            // The immediate true tells the engine that the callback will be answered later.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                var dialog = new OpenFileDialog { Title = title, FileName = defaultFilePath };
                if (dialog.ShowDialog() == true)
                {
                    _lastInputFilePath = dialog.FileName;
                    // Only one file is returned, and selectedAcceptFilter is passed back
                    // unchanged.
                    callback.Continue(selectedAcceptFilter, new List<string> { dialog.FileName });
                }
                else
                {
                    callback.Cancel();
                }
            }));
            return true;
        }
    }
}
