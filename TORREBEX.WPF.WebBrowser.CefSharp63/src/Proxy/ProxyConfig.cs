/*
 * Holds proxy settings in static properties shared by every browser in the process. User and
 * PassWord are read by Chromium's proxy sign-in handler. GetProxyInformation reads the system
 * setting through a two-step WinINet query: first for the needed buffer size, then for the data,
 * which it marshals into InternetProxyInfo.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace TORREBEX.WPF.WebBrowser.CefSharp63.Proxy
{
    /// <summary>
    /// The proxy that the engine is started with; when ProxyServer is empty, the system's proxy is
    /// asked from WinINet, which exists only on Windows.
    /// </summary>
    public static class ProxyConfig
    {
        private const int INTERNET_OPTION_PROXY = 38;

        [DllImport("wininet.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool InternetQueryOption(IntPtr hInternet, int dwOption, IntPtr lpBuffer, ref int lpdwBufferLength);

        public static string ProxyServer { get; set; }

        public static string User { get; set; }

        public static string PassWord { get; set; }

        public static InternetProxyInfo GetProxyInformation()
        {
            int size = 0;
            // With a null buffer, this call only writes the needed byte count into size. Its
            // failure result is expected and ignored.
            InternetQueryOption(IntPtr.Zero, INTERNET_OPTION_PROXY, IntPtr.Zero, ref size);
            IntPtr buffer = Marshal.AllocHGlobal(size);
            try
            {
                // The second call fills the buffer sized by the first. Its failure is turned into
                // a Win32Exception carrying the system error code.
                if (!InternetQueryOption(IntPtr.Zero, INTERNET_OPTION_PROXY, buffer, ref size))
                {
                    throw new Win32Exception(Marshal.GetLastWin32Error());
                }
                // PtrToStructure copies the proxy string into a managed string, so the buffer can
                // be freed before the caller uses the result.
                return (InternetProxyInfo)Marshal.PtrToStructure(buffer, typeof(InternetProxyInfo));
            }
            finally
            {
                // Runs on success and on the throw, so the unmanaged buffer is released either
                // way.
                Marshal.FreeHGlobal(buffer);
            }
        }
    }

    /// <summary>
    /// The head of WinINet's INTERNET_PROXY_INFO.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct InternetProxyInfo
    {
        /// <summary>
        /// The fields must stay in this order to match the native layout that PtrToStructure reads.
        /// </summary>
        public InternetOpenType AccessType;
        public string ProxyAddress;
    }

    /// <summary>
    /// The members use WinINet's INTERNET_OPEN_TYPE numbers, so the value in AccessType converts
    /// directly.
    /// </summary>
    public enum InternetOpenType
    {
        PreConfig = 0,
        Direct = 1,
        Proxy = 3
    }
}
