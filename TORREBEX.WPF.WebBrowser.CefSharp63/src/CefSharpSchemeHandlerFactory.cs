/*
 * Serves requests on the "ucf" scheme by giving each one a new LocalResourceHandler; any other
 * scheme name gets null.
 */
using CefSharp;

namespace TORREBEX.WPF.WebBrowser.CefSharp63
{
    public class CefSharpSchemeHandlerFactory : ISchemeHandlerFactory
    {
        public const string SchemeName = "ucf";

        public IResourceHandler Create(IBrowser browser, IFrame frame, string schemeName, IRequest request)
        {
            if (schemeName == SchemeName)
            {
                return new LocalResourceHandler();
            }

            return null;
        }
    }
}
