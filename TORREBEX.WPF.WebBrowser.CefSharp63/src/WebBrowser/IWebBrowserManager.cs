/*
 * The process-wide counterpart to IWpfWebBrowser: engine settings, cache, cookie and log paths,
 * proxy and emulation level, plus Start, Shutdown and FlushCookies. The path and log properties
 * are read-only and change only through their Set methods. LogSeverity comes from CefSharp, so
 * implementers depend on that library.
 */
using CefSharp;

namespace TORREBEX.WPF.WebBrowser
{
    public interface IWebBrowserManager
    {
        bool BackspaceNavigation { get; set; }

        string CachePath { get; }

        string CookiesPath { get; }

        bool Debugging { get; set; }

        bool EnableFlash { get; set; }

        string HostApplicationPath { get; set; }

        bool IgnoreCertificateErrors { get; set; }

        string Locale { get; set; }

        string LogPath { get; }

        LogSeverity LogSeverity { get; }

        bool IsCanUseMenus { get; set; }

        bool BeginClientAuth(string url, string hashString);

        bool FlushCookies();

        IEVersion GetIEVersion();

        void SetCachePath(string path);

        void SetCookiePath(string path);

        void SetIEVersion(IEVersion version);

        void SetLogParam(LogSeverity severity, string path);

        void SetProxyServer(string proxyserver, string user, string password);

        void Shutdown();

        void Start();
    }
}
