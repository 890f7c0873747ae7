// Stand-in for CefSharp 63: serving resources to the engine, with the members that the scheme
// handler and its callers use.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;

namespace CefSharp
{
    public interface IBrowser
    {
    }

    public interface IFrame
    {
    }

    public interface IRequest
    {
        string Url { get; }
        NameValueCollection Headers { get; }
    }

    public interface IResponse
    {
        string MimeType { get; set; }
        NameValueCollection ResponseHeaders { get; }
        int StatusCode { get; set; }
        string StatusText { get; set; }
    }

    public interface ICallback : IDisposable
    {
        void Continue();
    }

    public interface ISchemeHandlerFactory
    {
        IResourceHandler Create(IBrowser browser, IFrame frame, string schemeName, IRequest request);
    }

    public interface IResourceHandler : IDisposable
    {
        bool ProcessRequest(IRequest request, ICallback callback);
        void GetResponseHeaders(IResponse response, out long responseLength, out string redirectUrl);
        bool ReadResponse(Stream dataOut, out int bytesRead, ICallback callback);
        bool CanGetCookie(Cookie cookie);
        bool CanSetCookie(Cookie cookie);
        void Cancel();
    }

    /// <summary>
    /// Does not implement IResourceHandler, unlike CefSharp's ResourceHandler, so it cannot serve
    /// as one.
    /// </summary>
    public class ResourceHandler
    {
        /// <summary>
        /// Far shorter than CefSharp's table, so many extensions it maps fall back to octet-stream
        /// here.
        /// </summary>
        private static readonly Dictionary<string, string> MimeTypes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { ".htm", "text/html" }, { ".html", "text/html" }, { ".txt", "text/plain" }, { ".css", "text/css" },
            { ".js", "application/javascript" }, { ".json", "application/json" }, { ".xml", "text/xml" },
            { ".png", "image/png" }, { ".jpg", "image/jpeg" }, { ".jpeg", "image/jpeg" }, { ".gif", "image/gif" },
            { ".svg", "image/svg+xml" }, { ".ico", "image/x-icon" }, { ".pdf", "application/pdf" },
            { ".mp3", "audio/mpeg" }, { ".mp4", "video/mp4" }, { ".woff", "font/woff" }, { ".woff2", "font/woff2" }
        };

        private ResourceHandler(Stream stream)
        {
            Stream = stream;
        }

        public Stream Stream { get; private set; }

        public static ResourceHandler FromStream(Stream stream, string mimeType)
        {
            // mimeType is ignored, unlike CefSharp, which keeps it as the handler's MimeType.
            return new ResourceHandler(stream);
        }

        /// <summary>
        /// Takes the extension with its dot; an unknown one is application/octet-stream.
        /// </summary>
        public static string GetMimeType(string extension)
        {
            string mimeType;
            return MimeTypes.TryGetValue(extension, out mimeType) ? mimeType : "application/octet-stream";
        }
    }
}
