namespace TORREBEX.WPF.WebBrowser
{
    /// <summary>
    /// The FEATURE_BROWSER_EMULATION values; Default means no value in the registry.
    /// </summary>
    public enum IEVersion
    {
        Default = 0,
        IE7 = 7000,
        IE8 = 8000,
        IE9 = 9000,
        IE10 = 10000,
        IE11 = 11001
    }
}
