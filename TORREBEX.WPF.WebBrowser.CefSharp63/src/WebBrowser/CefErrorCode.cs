namespace TORREBEX.WPF.WebBrowser
{
    /// <summary>
    /// Same names and numbers as the engine's error codes, so a cast converts one to the other.
    /// </summary>
    public enum CefErrorCode
    {
        None = 0,
        Failed = -2,
        Aborted = -3,
        TimedOut = -7,
        ConnectionRefused = -102,
        NameNotResolved = -105
    }
}
