/*
 * Converts cookies between CefSharp's Cookie and CefCookie by copying the same nine fields one to
 * one, either singly or for a whole list.
 */
using CefSharp;
using System.Collections.Generic;

namespace TORREBEX.WPF.WebBrowser.CefSharp63
{
    static class CefCookieExtension
    {
        public static CefCookie ToCefCookie(this Cookie c)
        {
            return new CefCookie(c.Creation, c.Domain, c.Expires, c.HttpOnly, c.LastAccess, c.Name, c.Path, c.Secure, c.Value);
        }

        public static Cookie ToCookie(this CefCookie c)
        {
            return new Cookie() { Creation = c.Creation, Domain = c.Domain, Expires = c.Expires, HttpOnly = c.HttpOnly, LastAccess = c.LastAccess, Name = c.Name, Path = c.Path, Secure = c.Secure, Value = c.Value };
        }

        /// <summary>
        /// Builds a new list in the same order as the input; an empty input gives an empty list,
        /// and a null input throws when the loop enumerates it.
        /// </summary>
        public static List<CefCookie> ToCefCookielist(this List<Cookie> c)
        {
            List<CefCookie> d = new List<CefCookie>();
            foreach (var i in c)
            {
                d.Add(ToCefCookie(i));
            }
            return d;
        }
    }
}
