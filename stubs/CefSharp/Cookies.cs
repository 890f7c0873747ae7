// Stand-in for CefSharp 63: cookies. The global cookie manager keeps them in memory.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CefSharp
{
    public class Cookie
    {
        public string Name { get; set; }
        public string Value { get; set; }
        public string Domain { get; set; }
        public string Path { get; set; }
        public bool Secure { get; set; }
        public bool HttpOnly { get; set; }
        public DateTime? Expires { get; set; }
        public DateTime Creation { get; set; }
        public DateTime LastAccess { get; set; }
    }

    public class CookieManager
    {
        private readonly List<Cookie> _cookies = new List<Cookie>();
        private string _storagePath;

        /// <summary>
        /// A cookie without a domain or path belongs to the url's host and root; it replaces one
        /// of the same name, domain and path. An invalid url sets nothing.
        /// </summary>
        public Task<bool> SetCookieAsync(string url, Cookie cookie)
        {
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri))
            {
                return Task.FromResult(false);
            }
            if (string.IsNullOrEmpty(cookie.Domain))
            {
                cookie.Domain = uri.Host;
            }
            if (string.IsNullOrEmpty(cookie.Path))
            {
                cookie.Path = "/";
            }
            _cookies.RemoveAll(c => c.Name == cookie.Name && c.Domain == cookie.Domain && c.Path == cookie.Path);
            _cookies.Add(cookie);
            return Task.FromResult(true);
        }

        public Task<List<Cookie>> VisitAllCookiesAsync()
        {
            return Task.FromResult(new List<Cookie>(_cookies));
        }

        /// <summary>
        /// An empty url deletes on every host and an empty name every name; gives how many were
        /// deleted.
        /// </summary>
        public Task<int> DeleteCookiesAsync(string url, string name)
        {
            string host = string.IsNullOrEmpty(url) ? null : new Uri(url).Host;
            int count = _cookies.RemoveAll(c => (host == null || host == c.Domain.TrimStart('.') || host.EndsWith("." + c.Domain.TrimStart('.')))
                && (string.IsNullOrEmpty(name) || c.Name == name));
            return Task.FromResult(count);
        }

        public bool SetStoragePath(string path, bool persistSessionCookies)
        {
            _storagePath = path;
            return true;
        }

        public Task<bool> FlushStoreAsync()
        {
            return Task.FromResult(!string.IsNullOrEmpty(_storagePath));
        }
    }
}
