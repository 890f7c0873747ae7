/*
 * Serves local disk files to CEF and honours a single HTTP byte range so media can seek. CEF calls
 * ProcessRequest first, which maps the URL to a file and stores its stream, MIME type and Range
 * header. GetResponseHeaders then uses that shared state to choose a 200 or 206 reply and to seek
 * the stream. ReadResponse copies from the stream chunk by chunk, and Dispose closes it.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using CefSharp;

namespace TORREBEX.WPF.WebBrowser.CefSharp63
{
    public class LocalResourceHandler : IResourceHandler
    {
        /// <summary>
        /// Accepts "bytes=start-end" where either side may be empty; multiple ranges or other units
        /// fail to match, so the whole file is sent.
        /// </summary>
        internal static Regex MatchRangeRule = new Regex("^bytes=(?'start'[\\d]*)-(?'end'[\\d]*)$");

        private string _mimeType;
        private Stream _stream;
        private string _range;

        public void GetResponseHeaders(IResponse response, out long responseLength, out string redirectUrl)
        {
            long startPos = 0;
            long endPos = 0;

            //处理请求段
            if (!string.IsNullOrEmpty(_range))
            {
                var matches = MatchRangeRule.Match(_range);
                if (matches.Success)
                {
                    // A failed parse, such as an empty group, leaves the value at 0, so
                    // "bytes=-500" is read as start 0 and end 500.
                    long.TryParse(matches.Groups["start"].ToString(), out startPos);
                    long.TryParse(matches.Groups["end"].ToString(), out endPos);
                }
            }

            response.MimeType = _mimeType;
            redirectUrl = null;
            // Falls back to a full 200 reply when there is no usable range, when the range is
            // reversed, or when it runs past the end; "bytes=0-" also lands here because both
            // values are 0.
            if ((startPos == 0 && endPos == 0) || (endPos != 0 && endPos < startPos) || startPos > _stream.Length || endPos > _stream.Length)
            {
                responseLength = _stream.Length;
                redirectUrl = null;
                response.StatusCode = (int)System.Net.HttpStatusCode.OK;
                response.StatusText = "OK";
                return;
            }
            // An open-ended range such as "bytes=500-" on a 1000-byte file becomes 500-999.
            if (endPos == 0)
            {
                endPos = _stream.Length - 1;
            }
            _stream.Seek(startPos, SeekOrigin.Begin);
            // For "bytes=100-199" on a 1000-byte file this gives min(1000, 200) - 100 = 100 bytes
            // and Content-Range "bytes 100-199/1000".
            responseLength = Math.Min(_stream.Length, endPos + 1) - startPos;
            response.ResponseHeaders["Content-Range"] = string.Format("bytes {0}-{1}/{2}", startPos, endPos, _stream.Length);
            response.ResponseHeaders["Content-Length"] = responseLength.ToString();
            response.StatusCode = (int)System.Net.HttpStatusCode.PartialContent;
            response.StatusText = "Partial Content";
        }

        public bool ProcessRequest(IRequest request, ICallback callback)
        {//判断请求类型
            var uri = new Uri(request.Url);
            _range = request.Headers["Range"];
            var fileName = Path.GetFullPath(string.Format("{0}:{1}", uri.Authority, uri.LocalPath));
            var extension = Path.GetExtension(fileName);
            var mimeType = ResourceHandler.GetMimeType(extension);
                        
            if (File.Exists(fileName))
            {
                Stream stream = null;
                try
                {
                    stream = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                }
                catch
                {
                    // A false result cancels the request, which also happens when the file does
                    // not exist.
                    return false;
                }
                var handler = ResourceHandler.FromStream(stream, mimeType);
                _stream = handler.Stream;
                _mimeType = mimeType;
                callback.Continue();
                return true;
            }
                        
            return false;
        }

        public bool ReadResponse(Stream dataOut, out int bytesRead, ICallback callback)
        {
            callback.Dispose();
            if (_stream == null)
            {
                bytesRead = 0;
                return false;
            }
            // The buffer is sized to CEF's output stream, so each call moves at most one chunk; a
            // Read that returns 0 ends the response.
            var bytes = new byte[dataOut.Length];
            bytesRead = _stream.Read(bytes, 0, bytes.Length);
            dataOut.Write(bytes, 0, bytes.Length);

            return bytesRead > 0;
        }

        public void Cancel()
        {
        }

        public bool CanGetCookie(Cookie cookie)
        {
            return true;
        }

        public bool CanSetCookie(Cookie cookie)
        {
            return true;
        }

        public void Dispose()
        {
            if (_stream != null)
            {
                _stream.Dispose();
            }
        }


    }
}
