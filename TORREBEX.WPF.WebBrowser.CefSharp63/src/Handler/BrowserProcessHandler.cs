using CefSharp;

namespace TORREBEX.WPF.WebBrowser.CefSharp63.Handler
{
    /// <summary>
    /// Once the engine's context is ready, points the global cookie manager at the cookie path.
    /// </summary>
    public class BrowserProcessHandler : IBrowserProcessHandler
    {
        private readonly string _cookiesPath;

        public BrowserProcessHandler(string cookiesPath)
        {
            _cookiesPath = cookiesPath;
        }

        public void OnContextInitialized()
        {
            Cef.GetGlobalCookieManager().SetStoragePath(_cookiesPath, true);
        }
    }
}
