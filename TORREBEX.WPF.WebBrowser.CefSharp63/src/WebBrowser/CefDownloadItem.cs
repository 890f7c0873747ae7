/*
 * An immutable snapshot of one download's state at the moment of a single engine update. Chromium
 * builds a new one for each OnDownloadUpdated, so a kept instance never changes. Compare Id across
 * snapshots to follow one download over time.
 */
using System;

namespace TORREBEX.WPF.WebBrowser
{
    public class CefDownloadItem
    {
        /// <summary>
        /// The values are stored exactly as given. Nothing here derives one from another, so
        /// PercentComplete, ReceivedBytes and TotalBytes are only as consistent as the caller's
        /// values.
        /// </summary>
        public CefDownloadItem(string contentDisposition, long currentSpeed, DateTime? endTime, string fullPath, int id, bool isCancelled, bool isComplete, bool isInProgress, bool isValid, string mimeType, int percentComplete, long receivedBytes, DateTime? startTime, string suggestedFileName, long totalBytes, string url)
        {
            ContentDisposition = contentDisposition;
            CurrentSpeed = currentSpeed;
            EndTime = endTime;
            FullPath = fullPath;
            Id = id;
            IsCancelled = isCancelled;
            IsComplete = isComplete;
            IsInProgress = isInProgress;
            IsValid = isValid;
            MimeType = mimeType;
            PercentComplete = percentComplete;
            ReceivedBytes = receivedBytes;
            StartTime = startTime;
            SuggestedFileName = suggestedFileName;
            TotalBytes = totalBytes;
            Url = url;
        }

        public string ContentDisposition { get; private set; }

        public long CurrentSpeed { get; private set; }

        /// <summary>
        /// Null while the download has not ended.
        /// </summary>
        public DateTime? EndTime { get; private set; }

        public string FullPath { get; private set; }

        public int Id { get; private set; }

        public bool IsCancelled { get; private set; }

        public bool IsComplete { get; private set; }

        public bool IsInProgress { get; private set; }

        public bool IsValid { get; private set; }

        public string MimeType { get; private set; }

        public int PercentComplete { get; private set; }

        public long ReceivedBytes { get; private set; }

        public DateTime? StartTime { get; private set; }

        public string SuggestedFileName { get; private set; }

        public long TotalBytes { get; private set; }

        public string Url { get; private set; }
    }
}
