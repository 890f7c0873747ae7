/*
 * An immutable cookie record that is set only in the constructor. GetCookies returns lists of it,
 * and SetCookie takes one to store for the current Address.
 */
using System;

namespace TORREBEX.WPF.WebBrowser
{
    public class CefCookie
    {
        public CefCookie(DateTime creation, string domain, DateTime? expires, bool httpOnly, DateTime lastAccess, string name, string path, bool secure, string value)
        {
            Creation = creation;
            Domain = domain;
            Expires = expires;
            HttpOnly = httpOnly;
            LastAccess = lastAccess;
            Name = name;
            Path = path;
            Secure = secure;
            Value = value;
        }

        public DateTime Creation { get; private set; }

        public string Domain { get; private set; }

        /// <summary>
        /// A null Expires means a session cookie with no expiry date.
        /// </summary>
        public DateTime? Expires { get; private set; }

        public bool HttpOnly { get; private set; }

        public DateTime LastAccess { get; private set; }

        public string Name { get; private set; }

        public string Path { get; private set; }

        public bool Secure { get; private set; }

        public string Value { get; private set; }
    }
}
