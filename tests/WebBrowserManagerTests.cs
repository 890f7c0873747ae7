/*
 * Checks that Start initialises Cef once, that a second Start throws until Shutdown, and that
 * Shutdown clears Cef.IsInitialized; Shutdown sits in finally so the engine is shut down even when
 * an assertion fails. The second test sets IE11, reads it back and resets Default whether or not
 * the check passes.
 */
using System;
using CefSharp;
using TORREBEX.WPF.WebBrowser;
using TORREBEX.WPF.WebBrowser.CefSharp63;
using Xunit;

namespace Tests
{
    public class WebBrowserManagerTests
    {
        [Fact]
        public void StartInitialisesTheEngineOnceUntilShutdown()
        {
            var manager = new WebBrowserManager();
            // With a proxy set, Start does not ask WinINet, which exists only on Windows.
            manager.SetProxyServer("localhost:3128", null, null);
            manager.Start();
            try
            {
                Assert.True(Cef.IsInitialized);
                Assert.True(manager.FlushCookies());
                // Assert.Throws demands exactly Exception, so a subclass thrown here would fail
                // the test.
                var e = Assert.Throws<Exception>(() => manager.Start());
                Assert.Equal("Unable to Initialize Cef", e.Message);
            }
            finally
            {
                manager.Shutdown();
            }
            Assert.False(Cef.IsInitialized);
        }

        [Fact]
        public void TheIEVersionSetIsReadBack()
        {
            var manager = new WebBrowserManager();
            manager.SetIEVersion(IEVersion.IE11);
            try
            {
                Assert.Equal(IEVersion.IE11, manager.GetIEVersion());
            }
            finally
            {
                manager.SetIEVersion(IEVersion.Default);
            }
        }
    }
}
