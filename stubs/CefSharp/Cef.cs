// Stand-in for CefSharp 63: starting and stopping the engine. No Chromium is started; Initialize
// succeeds once until Shutdown and tells the browser-process handler that the context is ready.
using System.Collections.Generic;

namespace CefSharp
{
    public static class Cef
    {
        private static readonly CookieManager GlobalCookieManager = new CookieManager();

        public static bool IsInitialized { get; private set; }

        /// <summary>
        /// This stub ignores the settings and the dependency check and starts no engine; CefSharp's
        /// Initialize applies the settings and launches Chromium.
        /// </summary>
        public static bool Initialize(CefSettings settings, bool performDependencyCheck, IBrowserProcessHandler browserProcessHandler)
        {
            if (IsInitialized)
            {
                return false;
            }
            IsInitialized = true;
            if (browserProcessHandler != null)
            {
                browserProcessHandler.OnContextInitialized();
            }
            return true;
        }

        public static void Shutdown()
        {
            IsInitialized = false;
        }

        /// <summary>
        /// Empty in this stub; CefSharp's version makes the process aware of high-DPI settings.
        /// </summary>
        public static void EnableHighDPISupport()
        {
        }

        public static CookieManager GetGlobalCookieManager()
        {
            return GlobalCookieManager;
        }
    }

    public interface IBrowserProcessHandler
    {
        void OnContextInitialized();
    }

    public class CefSettings
    {
        private readonly List<CefCustomScheme> _schemes = new List<CefCustomScheme>();

        public CefSettings()
        {
            CefCommandLineArgs = new Dictionary<string, string>();
        }

        public bool MultiThreadedMessageLoop { get; set; }
        public bool FocusedNodeChangedEnabled { get; set; }
        public int RemoteDebuggingPort { get; set; }
        public string LogFile { get; set; }
        public LogSeverity LogSeverity { get; set; }
        public bool IgnoreCertificateErrors { get; set; }
        public string BrowserSubprocessPath { get; set; }
        public string Locale { get; set; }
        public string CachePath { get; set; }
        public string UserDataPath { get; set; }
        public bool WindowlessRenderingEnabled { get; set; }
        public string AcceptLanguageList { get; set; }
        public IDictionary<string, string> CefCommandLineArgs { get; private set; }

        public void RegisterScheme(CefCustomScheme scheme)
        {
            _schemes.Add(scheme);
        }
    }

    public class CefCustomScheme
    {
        public string SchemeName { get; set; }
        public ISchemeHandlerFactory SchemeHandlerFactory { get; set; }
    }

    public static class CefSharpSettings
    {
        public static bool LegacyJavascriptBindingEnabled { get; set; }
    }

    public enum LogSeverity
    {
        Disable = 99
    }
}
