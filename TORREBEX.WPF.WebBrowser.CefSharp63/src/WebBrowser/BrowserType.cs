/*
 * Names the two engine kinds a host can choose between.
 */
namespace TORREBEX.WPF.WebBrowser
{
    public enum BrowserType
    {
        Chromium,
        IE
    }
}
