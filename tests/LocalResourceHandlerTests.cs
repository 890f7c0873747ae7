/*
 * Drives the ucf scheme handler in the order the engine uses: the factory creates it,
 * ProcessRequest opens the file and calls Continue, GetResponseHeaders sets status, MIME type,
 * Content-Range and length, and ReadResponse writes the bytes. A ten-byte file is written before
 * each test and its folder removed after; the fake Request, Response and Callback classes only
 * carry values and record the Continue call.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Text;
using CefSharp;
using TORREBEX.WPF.WebBrowser.CefSharp63;
using Xunit;

namespace Tests
{
    /// <summary>
    /// ucf://host/path is served from host:/path made full, which on Linux lies under the working
    /// folder: the test's file sits in a folder of its own there.
    /// </summary>
    public class LocalResourceHandlerTests : IDisposable
    {
        private readonly string _folder = Path.GetFullPath("ucftests:");
        private readonly CefSharpSchemeHandlerFactory _factory = new CefSharpSchemeHandlerFactory();

        /// <summary>
        /// xUnit makes a new instance for each test, so this constructor and Dispose create and
        /// delete the folder around every test.
        /// </summary>
        public LocalResourceHandlerTests()
        {
            Directory.CreateDirectory(_folder);
            // Ten ASCII digits, so each byte offset equals its digit: bytes=2-5 gives 2345 and the
            // total in Content-Range is 10.
            File.WriteAllText(Path.Combine(_folder, "page.txt"), "0123456789");
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        /// <summary>
        /// An open range runs to the last byte: bytes=2- covers offsets 2 to 9, eight bytes
        /// 23456789, with Content-Range bytes 2-9/10; with no Range header the whole file comes
        /// back as 200 and no Content-Range.
        /// </summary>
        [Theory]
        [InlineData(null, 200, "0123456789", null)]
        [InlineData("bytes=2-5", 206, "2345", "bytes 2-5/10")]
        [InlineData("bytes=2-", 206, "23456789", "bytes 2-9/10")]
        public void UcfSchemeServesTheFileWholeOrByRange(string range, int status, string body, string contentRange)
        {
            // Browser, frame and request are null here, so only the scheme name can decide what
            // the factory returns.
            var handler = _factory.Create(null, null, CefSharpSchemeHandlerFactory.SchemeName, null);
            var callback = new Callback();
            Assert.True(handler.ProcessRequest(new Request("ucf://ucftests/page.txt", range), callback));
            // ProcessRequest must both return true and call Continue before the headers are read.
            Assert.True(callback.Continued);

            var response = new Response();
            long length;
            string redirectUrl;
            handler.GetResponseHeaders(response, out length, out redirectUrl);
            Assert.Equal(status, response.StatusCode);
            Assert.Equal("text/plain", response.MimeType);
            Assert.Equal(contentRange, response.ResponseHeaders["Content-Range"]);
            // The length out value is the served part, not the file size: 4 for bytes=2-5.
            Assert.Equal(body.Length, length);

            // A MemoryStream over a fixed array cannot grow, so writing past length throws, and
            // ToArray returns the whole array, so too few bytes leave zeros that fail the
            // comparison.
            var data = new MemoryStream(new byte[length]);
            int bytesRead;
            // One ReadResponse call must deliver the whole body.
            Assert.True(handler.ReadResponse(data, out bytesRead, callback));
            Assert.Equal(body, Encoding.ASCII.GetString(data.ToArray()));

            handler.Dispose();
            // Opening with FileShare.None fails while any handle is open, so this checks that
            // Dispose closed the file.
            File.Open(Path.Combine(_folder, "page.txt"), FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose();
        }

        [Fact]
        public void OtherSchemesAndMissingFilesAreRefused()
        {
            Assert.Null(_factory.Create(null, null, "http", null));
            var handler = _factory.Create(null, null, CefSharpSchemeHandlerFactory.SchemeName, null);
            var callback = new Callback();
            // A missing file gives false with no Continue call.
            Assert.False(handler.ProcessRequest(new Request("ucf://ucftests/missing.txt", null), callback));
            Assert.False(callback.Continued);
        }

        private class Request : IRequest
        {
            public Request(string url, string range)
            {
                Url = url;
                Headers = new NameValueCollection();
                if (range != null)
                {
                    Headers["Range"] = range;
                }
            }

            public string Url { get; private set; }

            public NameValueCollection Headers { get; private set; }
        }

        private class Response : IResponse
        {
            public Response()
            {
                ResponseHeaders = new NameValueCollection();
            }

            public string MimeType { get; set; }

            public NameValueCollection ResponseHeaders { get; private set; }

            public int StatusCode { get; set; }

            public string StatusText { get; set; }
        }

        /// <summary>
        /// Records whether Continue ran; Dispose does nothing.
        /// </summary>
        private class Callback : ICallback
        {
            public bool Continued { get; private set; }

            public void Continue()
            {
                Continued = true;
            }

            public void Dispose()
            {
            }
        }
    }
}
