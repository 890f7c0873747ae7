/*
 * Copies each field of a CefSharp DownloadItem into a new CefDownloadItem, passing sixteen values
 * by position, so their order here must match the constructor's parameters.
 */
using CefSharp;

namespace TORREBEX.WPF.WebBrowser.CefSharp63
{
    static class DownloadEventArgsExtension
    {
        public static CefDownloadItem ToCefDownloadItem(this DownloadItem i)
        {
            return new CefDownloadItem(i.ContentDisposition, i.CurrentSpeed, i.EndTime, i.FullPath, i.Id, i.IsCancelled, i.IsComplete, i.IsInProgress, i.IsValid, i.MimeType, i.PercentComplete, i.ReceivedBytes, i.StartTime, i.SuggestedFileName, i.TotalBytes, i.Url);
        }
    }
}
