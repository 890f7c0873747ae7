/*
 * Holds the process-wide options for the embedded Chromium engine and turns them into CefSettings
 * and command-line switches when Start runs. The setters and plain properties only record values,
 * so they must be called before Start to have any effect. Start works out the proxy, registers the
 * "ucf" file scheme and initializes CEF with a process handler that receives the cookie path.
 * Separately, GetIEVersion and SetIEVersion read and write this program's
 * FEATURE_BROWSER_EMULATION registry value, which controls the Internet Explorer engine rather
 * than CEF. Shutdown and FlushCookies act on the running CEF instance.
 */
using CefSharp;
using TORREBEX.WPF.WebBrowser.CefSharp63.Handler;
using TORREBEX.WPF.WebBrowser.CefSharp63.Proxy;
using Microsoft.Win32;
using System;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Windows;

namespace TORREBEX.WPF.WebBrowser.CefSharp63
{
    public class WebBrowserManager : IWebBrowserManager
    {
        public bool BackspaceNavigation { get; set; }

        /// <summary>
        /// Default cache folder; when this becomes null or empty, Start leaves CEF's cache and
        /// user-data paths unset.
        /// </summary>
        private string _cachePath = @"C:\temp\cef";
        public string CachePath
        {
            get { return _cachePath; }
        }
        /// <summary>
        /// Relative default, handed to the BrowserProcessHandler that Start creates.
        /// </summary>
        private string _cookiesPath = "cookies";
        public string CookiesPath
        {
            get { return _cookiesPath; }
        }

        public bool Debugging { get; set; }

        public bool EnableFlash { get; set; }

        public string HostApplicationPath { get; set; }

        public bool IgnoreCertificateErrors { get; set; }

        /// <summary>
        /// Also feeds the "lang" switch and the Accept-Language list in Start.
        /// </summary>
        private string _locale = "zh-CN";
        public string Locale
        {
            get { return _locale; }
            set { _locale = value; }
        }

        private string _logPath = "cef.log";
        public string LogPath
        {
            get { return _logPath; }
        }
        /// <summary>
        /// Logging stays off until SetLogParam changes the severity.
        /// </summary>
        private LogSeverity _logSeverity = LogSeverity.Disable;
        public LogSeverity LogSeverity
        {
            get { return _logSeverity; }
        }

        public bool BeginClientAuth(string url, string hashString)
        {
            return false;
        }

        public bool FlushCookies()
        {
            // Blocks the calling thread until the cookie store flush finishes, then returns its
            // result.
            var task = CefSharp.Cef.GetGlobalCookieManager().FlushStoreAsync();
            task.Wait();
            return task.Result;
        }

        public IEVersion GetIEVersion()
        {
            // The registry value name is this app domain's friendly name.
            var name = AppDomain.CurrentDomain.FriendlyName;
            try
            {
                RegistryKey key = null;
                // A 32-bit process on 64-bit Windows reads the Wow6432Node view first; if that key
                // exists, its result is returned and the other key is never checked.
                if (!Environment.Is64BitProcess && Environment.Is64BitOperatingSystem)
                {
                    key = Registry.LocalMachine.OpenSubKey(
                        @"SOFTWARE\Wow6432Node\Microsoft\Internet Explorer\MAIN\FeatureControl\FEATURE_BROWSER_EMULATION");
                    if (key != null)
                    {
                        // A missing value gives null, which Convert.ToString turns into an empty
                        // string, so TryParse fails and Default is returned; a stored DWORD
                        // arrives as decimal text, which Enum.TryParse accepts as a numeric value.
                        string value = Convert.ToString(key.GetValue(name));

                        IEVersion version = IEVersion.Default;
                        if (!Enum.TryParse(value, out version))
                        {
                            version = IEVersion.Default;
                        }

                        key.Close();
                        return version;
                    }
                }

                key = Registry.LocalMachine.OpenSubKey(
                    @"SOFTWARE\Microsoft\Internet Explorer\MAIN\FeatureControl\FEATURE_BROWSER_EMULATION");
                if (key != null)
                {
                    string value = Convert.ToString(key.GetValue(name));

                    IEVersion version = IEVersion.Default;
                    if (!Enum.TryParse(value, out version))
                    {
                        version = IEVersion.Default;
                    }

                    key.Close();
                    return version;
                }

                return IEVersion.Default;
            }
            catch (Exception ex)
            {
                // Any registry failure, such as denied access, is wrapped together with the
                // process name.
                throw new ApplicationException(
                    string.Format("failed to get program: {0}'s IE version", name), ex);
            }
        }

        public void SetCachePath(string path)
        {
            // A non-empty path replaces the cache folder, null clears it so Start skips the cache
            // settings, and an empty string leaves the current folder unchanged.
            if (!string.IsNullOrEmpty(path))
            {
                _cachePath = path;
                return;
            }
            if (path == null)
            {
                _cachePath = null;
            }
        }

        public void SetCookiePath(string path)
        {
            // A null or empty path keeps the current cookie path.
            if (!string.IsNullOrEmpty(path))
            {
                _cookiesPath = path;
            }
        }

        public void SetIEVersion(IEVersion version)
        {
            var name = AppDomain.CurrentDomain.FriendlyName;
            var versionKey = (int)version;
            try
            {
                RegistryKey key = null;
                // Writing under HKEY_LOCAL_MACHINE needs write access; if the registry call
                // throws, the error is rewrapped below.
                key = Registry.LocalMachine.OpenSubKey(
                    @"SOFTWARE\Microsoft\Internet Explorer\MAIN\FeatureControl\FEATURE_BROWSER_EMULATION", true);
                if (key == null)
                {
                    key = Registry.LocalMachine.CreateSubKey(
                        @"SOFTWARE\Microsoft\Internet Explorer\MAIN\FeatureControl\FEATURE_BROWSER_EMULATION");
                }

                if (key != null)
                {
                    key.SetValue(name, versionKey, RegistryValueKind.DWord);
                    key.Close();
                }
                // A 32-bit process on 64-bit Windows also writes the Wow6432Node copy, which
                // GetIEVersion reads first in that case.
                if (!Environment.Is64BitProcess && Environment.Is64BitOperatingSystem)
                {
                    key = Registry.LocalMachine.OpenSubKey(
                        @"SOFTWARE\Wow6432Node\Microsoft\Internet Explorer\MAIN\FeatureControl\FEATURE_BROWSER_EMULATION", true);
                    if (key == null)
                    {
                        key = Registry.LocalMachine.CreateSubKey(
                            @"SOFTWARE\Wow6432Node\Microsoft\Internet Explorer\MAIN\FeatureControl\FEATURE_BROWSER_EMULATION");
                    }
                    if (key != null)
                    {
                        key.SetValue(name, versionKey, RegistryValueKind.DWord);
                        key.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                throw new ApplicationException(
                    string.Format("failed to set program: {0}'s IE version: {1}", name, versionKey), ex);
            }
        }

        public void SetLogParam(LogSeverity severity, string path)
        {
            // The severity is always applied, while the path changes only when it is non-empty.
            _logSeverity = severity;
            if (!string.IsNullOrEmpty(path))
            {
                _logPath = path;
            }
        }

        public void SetProxyServer(string proxyserver, string user, string password)
        {
            // Stored in the static ProxyConfig shared by the whole process and read by Start, so
            // this must run first; an empty server makes Start fall back to the system proxy
            // setting.
            ProxyConfig.ProxyServer = proxyserver;
            ProxyConfig.User = user;
            ProxyConfig.PassWord = password;
        }

        public void Shutdown()
        {
            // CEF cannot be initialized again in the same process after this call.
            Cef.Shutdown();
        }
        public bool IsCanUseMenus { get; set; }

        public void Start()
        {
            // Remote debugging listens on port 8088 only when Debugging is set; the subprocess
            // path is HostApplicationPath if one is given, otherwise
            // CefSharp.BrowserSubprocess.exe under the "CefLibDir" app setting.
            CefSettings settings = new CefSettings()
            {
                MultiThreadedMessageLoop = true,
                FocusedNodeChangedEnabled = true,
                RemoteDebuggingPort = Debugging ? 8088 : 0,
                LogFile = LogPath,
                LogSeverity = this._logSeverity,
                IgnoreCertificateErrors = this.IgnoreCertificateErrors,
                BrowserSubprocessPath = string.IsNullOrEmpty(HostApplicationPath) ? ConfigurationManager.AppSettings["CefLibDir"] + @"\CefSharp.BrowserSubprocess.exe" : HostApplicationPath,
                Locale = Locale,
            };
            // The same folder serves as both the cache and the user-data directory.
            if (!string.IsNullOrEmpty(CachePath))
            {
                settings.CachePath = CachePath;
                settings.UserDataPath = CachePath;
            }

            Cef.EnableHighDPISupport();
            settings.WindowlessRenderingEnabled = true;
            settings.CefCommandLineArgs.Add("disable-gpu", "1");
            settings.CefCommandLineArgs.Add("disable-smooth-scrolling", "1");
            settings.CefCommandLineArgs.Add("lang", Locale);
            settings.AcceptLanguageList = Locale;
            // An explicit proxy from SetProxyServer wins; otherwise the system setting decides:
            // direct access disables proxies, a fixed proxy is passed on, a preconfigured setting
            // turns on auto-detect, and any other access type adds no switch.
            if (!string.IsNullOrEmpty(ProxyConfig.ProxyServer))
            {
                settings.CefCommandLineArgs.Add("proxy-server", ProxyConfig.ProxyServer);
            }
            else
            {
                InternetProxyInfo proxyinfo = ProxyConfig.GetProxyInformation();
                switch (proxyinfo.AccessType)
                {
                    case InternetOpenType.Direct:
                        settings.CefCommandLineArgs.Add("no-proxy-server", "1");
                        break;
                    case InternetOpenType.Proxy:
                        settings.CefCommandLineArgs.Add("proxy-server", proxyinfo.ProxyAddress);
                        break;
                    case InternetOpenType.PreConfig:
                        settings.CefCommandLineArgs.Add("proxy-auto-detect", "1");
                        break;
                }
            }
            settings.CefCommandLineArgs.Add("enable-npapi", "1");
            settings.CefCommandLineArgs.Add("enable-media-stream", "1");
            settings.CefCommandLineArgs.Add("force-device-scale-factor", "1");
            settings.CefCommandLineArgs.Add("high-dpi-support", "1");
            // Flash is loaded from a PepperFlash folder next to the CefSharp assembly and reports
            // a fixed version.
            if (EnableFlash)
            {
                var cefAssembly = Assembly.GetAssembly(typeof(Cef));
                if (null == cefAssembly)
                {
                    throw new FileNotFoundException("can't locate cef dll");
                }
                string flash = Path.Combine(new FileInfo(cefAssembly.Location).DirectoryName, "PepperFlash\\pepflashplayer.dll");
                settings.CefCommandLineArgs.Add("ppapi-flash-path", flash);
                settings.CefCommandLineArgs.Add("ppapi-flash-version", "19.0.0.245");
            }
            //ucf协议
            settings.RegisterScheme(new CefCustomScheme { SchemeName = CefSharpSchemeHandlerFactory.SchemeName, SchemeHandlerFactory = new CefSharpSchemeHandlerFactory() });
            
            // Every switch and the scheme registration must already be in settings at this point,
            // because CEF reads them only during Initialize.
            var browserProcessHandler = new BrowserProcessHandler(CookiesPath);
            // The dependency check is skipped while a debugger is attached; a false result from
            // Initialize throws.
            if (!Cef.Initialize(settings, performDependencyCheck: !DebuggingSubProcess, browserProcessHandler: browserProcessHandler))
            {
                throw new Exception("Unable to Initialize Cef");
            }
            // Turns on CefSharp's legacy JavaScript binding mode once CEF is running.
            CefSharpSettings.LegacyJavascriptBindingEnabled = true;
        }

        /// <summary>
        /// Captured once when the class is first used, so attaching a debugger later does not
        /// change how Start runs the dependency check.
        /// </summary>
        private static readonly bool DebuggingSubProcess = System.Diagnostics.Debugger.IsAttached;
    }
}
