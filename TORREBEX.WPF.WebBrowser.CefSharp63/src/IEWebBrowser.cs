/*
 * Implements IWpfWebBrowser on top of WPF's WebBrowser control, which hosts the Internet Explorer
 * ActiveX browser. Navigation goes through Address, StartUrl, Load and LoadString. Before each
 * navigation the ActiveX object is put into silent mode through reflection. After each navigation
 * the document title is read through mshtml into a dependency property, whose change callback
 * raises TitleChanged.
 */
using TORREBEX.WPF.WebBrowser;
using mshtml;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using System.Windows.Threading;

namespace TORREBEX.WPF.WebBrowser.CefSharp63
{
    using WebBrowser = System.Windows.Controls.WebBrowser;

    public class IEWebBrowser : ContentControl, IWpfWebBrowser, IDisposable
    {
        /// <summary>
        /// The hosted WPF WebBrowser; it is readonly and assigned in the constructor, so it is
        /// never null after construction.
        /// </summary>
        private readonly WebBrowser _browser;
        /// <summary>
        /// Last value assigned to Address; only the Address setter writes it, so it does not follow
        /// links clicked inside the page or calls to Load.
        /// </summary>
        private string _address = string.Empty;
        private string _startUrl = string.Empty;
        public IEWebBrowser()
        {
            _browser = new WebBrowser();
            // Navigations of the hosted control pass through these two handlers, one before and
            // one after.
            _browser.Navigated += _browser_Navigated;
            _browser.Navigating += _browser_Navigating;
            this.Content = _browser;
        }
        /// <summary>
        /// Silent mode is set again before every navigation, on the control that raised the event.
        /// </summary>
        private void _browser_Navigating(object sender, NavigatingCancelEventArgs e)
        {
            SetWebBrowserSilent(sender as WebBrowser, true);
        }

        /// <summary>
        /// After a navigation the title is copied from the mshtml document into TitleProperty. The
        /// dependency property raises OnTitleChanged only when the text differs, so reloading a
        /// page with the same title raises nothing. Any exception is swallowed and leaves Title
        /// unchanged, for example when the document is not an HTMLDocument and the cast gives null.
        /// </summary>
        private void _browser_Navigated(object sender, NavigationEventArgs e)
        {
            try
            {
                HTMLDocument doc = _browser.Document as HTMLDocument;
                this.SetValue(TitleProperty, doc.title);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Reads WebBrowser's non-public _axIWebBrowser2 field by reflection and sets the Silent
        /// property on that COM object, which stops it showing dialog boxes such as script errors.
        /// If the field does not exist or is still null, nothing is set and no error is raised.
        /// </summary>
        private void SetWebBrowserSilent(WebBrowser webBrowser, bool silent)
        {
            var fiComWebBrowser = typeof(WebBrowser).GetField("_axIWebBrowser2", BindingFlags.Instance | BindingFlags.NonPublic);
            if (fiComWebBrowser != null)
            {
                var objComWebBrowser = fiComWebBrowser.GetValue(webBrowser);
                if (objComWebBrowser != null)
                {
                    objComWebBrowser.GetType().InvokeMember("Silent", BindingFlags.SetProperty, null, objComWebBrowser, new object[] { silent });
                }
            }
        }

        public string Address
        {
            get
            {
                return _address;
            }

            set
            {
                // Navigates only when the value changes, so assigning the current Address again
                // does not reload. For example, after Address = "a" a second assignment of "a"
                // does nothing, while Load("a") would navigate.
                if (_address != value)
                {
                    _address = value;
                    _browser.Navigate(_address);
                }
            }
        }

        public ICommand BackCommand
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        public bool CanGoBack
        {
            get
            {
                return _browser.CanGoBack;
            }
        }

        public bool CanGoForward
        {
            get
            {
                return _browser.CanGoForward;
            }
        }

        public ICommand CleanupCommand
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        public ICommand CloseDevToolsCommand
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        public ICommand CopyCommand
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        public ICommand CutCommand
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Explicit implementation that returns this control's own dispatcher, the one inherited
        /// from DispatcherObject.
        /// </summary>
        Dispatcher IWpfWebBrowser.Dispatcher
        {
            get
            {
                return this.Dispatcher;
            }
        }

        public ICommand ForwardCommand
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        [Obsolete("IE浏览器不支持此属性")]
        public bool IgnoreServerErrorPage
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Always true once constructed, because the readonly field is assigned a new control in
        /// the constructor.
        /// </summary>
        public bool IsBrowserInitialized
        {
            get
            {
                return _browser != null;
            }
        }

        public event DependencyPropertyChangedEventHandler AddressChanged;

        /// <summary>
        /// Derived from the hosted control's WPF IsLoaded flag, which tracks whether it is attached
        /// to a loaded element tree rather than page loading; it reads true until the control is
        /// loaded and false afterwards.
        /// </summary>
        public bool IsLoading
        {
            get
            {
                return !_browser.IsLoaded;
            }
        }

        [Obsolete("IE浏览器不支持此属性")]
        public ICommand PasteCommand
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        [Obsolete("IE浏览器不支持此属性")]
        public ICommand PrintCommand
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        [Obsolete("IE浏览器不支持此属性")]
        public ICommand RedoCommand
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        [Obsolete("IE浏览器不支持此属性")]
        public ICommand ReloadCommand
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        [Obsolete("IE浏览器不支持此属性")]
        public ICommand SelectAllCommand
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        [Obsolete("IE浏览器不支持此属性")]
        public ICommand ShowDevToolsCommand
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Stores the start URL and navigates to it only while Address is still null or empty.
        /// Unlike CefWebBrowser, an address of "about:blank" counts as set here. Once any address
        /// has been assigned, a new StartUrl is stored but not loaded.
        /// </summary>
        public string StartUrl
        {
            get
            {
                return _startUrl;
            }

            set
            {
                _startUrl = value;
                if (string.IsNullOrEmpty(Address))
                {
                    Address = _startUrl;
                }
            }
        }

        [Obsolete("IE浏览器不支持此属性")]
        public ICommand StopCommand
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Registered with an empty default and OnTitleChanged as its change callback; only the
        /// Navigated handler writes it, through SetValue.
        /// </summary>
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(IEWebBrowser), new PropertyMetadata("", OnTitleChanged));

        public string Title
        {
            get
            {
                return (string)GetValue(TitleProperty);
            }
        }

        /// <summary>
        /// Returns the hosted control's ToolTip as text, or an empty string when none is set.
        /// </summary>
        public string TooltipText
        {
            get
            {
                return _browser.ToolTip == null ? string.Empty : _browser.ToolTip.ToString();
            }
        }

        [Obsolete("IE浏览器不支持此属性")]
        public ICommand UndoCommand
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        [Obsolete("IE浏览器不支持此属性")]
        public ICommand ViewSourceCommand
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        [Obsolete("IE浏览器不支持此属性")]
        public ICommand ZoomInCommand
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        [Obsolete("IE浏览器不支持此属性")]
        public double ZoomLevel
        {
            get
            {
                throw new NotImplementedException();
            }

            set
            {
                throw new NotImplementedException();
            }
        }

        [Obsolete("IE浏览器不支持此属性")]
        public double ZoomLevelIncrement
        {
            get
            {
                throw new NotImplementedException();
            }

            set
            {
                throw new NotImplementedException();
            }
        }

        [Obsolete("IE浏览器不支持此属性")]
        public ICommand ZoomOutCommand
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        [Obsolete("IE浏览器不支持此属性")]
        public ICommand ZoomResetCommand
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        public event EventHandler<CefCertificateErrorEventArgs> CertificateError;
        public event EventHandler<CefConsoleMessageEventArgs> ConsoleMessage;
        public event EventHandler<DownloadEventArgs> DownloadCompleted;
        public event EventHandler<DownloadEventArgs> DownloadUpdated;
        public event EventHandler<CefLoadEndEventArgs> FrameLoadEnd;
        public event EventHandler<CefLoadStartEventArgs> FrameLoadStart;
        public event DependencyPropertyChangedEventHandler IsBrowserInitializedChanged;
        public event EventHandler<JsAlertEventArgs> JsAlert;
        public event EventHandler<JsConfirmEventArgs> JsConfirm;
        public event EventHandler<CefLoadErrorEventArgs> LoadError;
        public event EventHandler<CefLoadingStateChangedEventArgs> LoadingStateChanged;
        public event EventHandler<CefRenderingEventArgs> Rendering;
        public event EventHandler<CefStatusMessageEventArgs> StatusMessage;
        /// <summary>
        /// Static dependency-property callback: d is the IEWebBrowser whose Title changed, and the
        /// same change arguments are passed on to TitleChanged subscribers with that control as
        /// sender.
        /// </summary>
        private static void OnTitleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var o = d as IEWebBrowser;
            if (o.TitleChanged != null)
            {
                o.TitleChanged(o, e);
            }
        }
        public event DependencyPropertyChangedEventHandler TitleChanged;
        public event EventHandler<BeforePopupEventArgs> BeforePopupEvent;
        public event EventHandler<BeforeResourceLoadEventArgs> BeforeResourceLoad;
        public event EventHandler<CefCertInfoEventArgs> CertificateSelected;

        public void Back()
        {
            throw new NotImplementedException();
        }

        public void Cleanup()
        {
            throw new NotImplementedException();
        }

        public void CloseDevTools()
        {
            throw new NotImplementedException();
        }

        public void Copy()
        {
            throw new NotImplementedException();
        }

        public void Cut()
        {
            throw new NotImplementedException();
        }

        public bool DeleteAllCookies()
        {
            throw new NotImplementedException();
        }

        public bool DeleteCookie(string cookieName)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// WebBrowser.InvokeScript treats the string as the name of a script function on the
        /// current page and calls it, rather than evaluating it as code. The call completes before
        /// this method returns, and its return value is dropped.
        /// </summary>
        public void ExecuteJavaScriptAsync(string script)
        {
            _browser.InvokeScript(script);
        }

        /// <summary>
        /// Calls the named page function with args as its single argument.
        /// </summary>
        public void ExecuteJavaScriptMethodAsync(string method, string args)
        {
            _browser.InvokeScript(method, new object[] { args });
        }

        public void Forward()
        {
            throw new NotImplementedException();
        }

        public List<CefCookie> GetCookies()
        {
            throw new NotImplementedException();
        }

        public string GetCookieValue(string name)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Navigates without updating the cached Address, so Address still reports the earlier
        /// value afterwards.
        /// </summary>
        public void Load(string url)
        {
            _browser.Navigate(url);
        }

        public void Paste()
        {
            throw new NotImplementedException();
        }

        public void Print()
        {
            throw new NotImplementedException();
        }

        public void PrintToPdf(string path)
        {
            throw new NotImplementedException();
        }

        public void Redo()
        {
            throw new NotImplementedException();
        }

        public void Reload()
        {
            throw new NotImplementedException();
        }

        public void SelectAll()
        {
            throw new NotImplementedException();
        }

        public bool SetCookie(CefCookie cookie)
        {
            throw new NotImplementedException();
        }

        public void ShowDevTools()
        {
            throw new NotImplementedException();
        }

        public void Stop()
        {
            throw new NotImplementedException();
        }

        public void Undo()
        {
            throw new NotImplementedException();
        }

        public void ViewSource()
        {
            throw new NotImplementedException();
        }

        public void ZoomIn()
        {
            throw new NotImplementedException();
        }

        public void ZoomOut()
        {
            throw new NotImplementedException();
        }

        public void ZoomReset()
        {
            throw new NotImplementedException();
        }

        public void RegisterJsObject(string name, object objectToBind, bool camelCaseJavascriptNames = true)
        {
            throw new NotImplementedException();
        }

        public void RegisterAsyncJsObject(string name, object objectToBind, bool camelCaseJavascriptNames = true)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Shows the given HTML through NavigateToString; Address is not changed.
        /// </summary>
        public void LoadString(string html)
        {
            _browser.NavigateToString(html);
        }

        /// <summary>
        /// Always returns an empty string.
        /// </summary>
        public string GetLastInputFilePath()
        {
            return string.Empty;
        }

        /// <summary>
        /// Disposes the hosted control directly, with no check for an earlier Dispose.
        /// </summary>
        public void Dispose()
        {
            _browser.Dispose();
        }
    }
}
