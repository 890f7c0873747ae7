/*
 * Hosts one browser control chosen by BrowserType and exposes it through IWpfWebBrowser. The
 * concrete browser is created only in OnApplyTemplate, so Browser stays null until then. A
 * StartUrl assigned earlier is cached and pushed into the new browser before AfterBrowserCreated
 * is raised.
 */
using TORREBEX.WPF.WebBrowser;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace TORREBEX.WPF.WebBrowser.CefSharp63
{
    public class HsWebBrowser : ContentControl
    {
        private IWpfWebBrowser _browser;
        public BrowserType BrowserType { get; set; }

        private string _startUrl = string.Empty;
        public string StartUrl
        {
            get
            {
                return _startUrl;
            }
            set
            {
                _startUrl = value;
                // Before the template is applied there is no browser yet, so the cached value is
                // applied later in OnApplyTemplate.
                if(_browser != null)
                {
                    _browser.StartUrl = value;
                }
            }
        }

        public IWpfWebBrowser Browser
        {
            get { return _browser; }
        }

        public HsWebBrowser() : this(BrowserType.Chromium)
        {

        }

        public event EventHandler AfterBrowserCreated;

        public HsWebBrowser(BrowserType browserType)
        {
            this.BrowserType = browserType;
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Each call builds a fresh browser and replaces Content, so BrowserType must be set
            // before the template is applied for it to take effect; any other value throws
            // InvalidOperationException.
            switch (this.BrowserType)
            {
                case BrowserType.Chromium:
                    var cefChromiumBrowser = new CefWebBrowser();
                    this.Content = cefChromiumBrowser;
                    _browser = cefChromiumBrowser;
                    break;
                case BrowserType.IE:
                    var ieBrowser = new IEWebBrowser();
                    this.Content = ieBrowser;
                    _browser = ieBrowser;
                    break;
                default:
                    throw new InvalidOperationException("Unknow Browser Type : " + this.BrowserType);
            }

            if (!string.IsNullOrEmpty(StartUrl))
            {
                _browser.StartUrl = StartUrl;
            }

            // Subscribers run after Content, Browser and StartUrl are all in place.
            if (AfterBrowserCreated != null)
            {
                AfterBrowserCreated(this, EventArgs.Empty);
            }
        }
    }
}
