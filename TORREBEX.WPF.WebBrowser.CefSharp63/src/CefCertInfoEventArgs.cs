using System;
using System.Security.Cryptography.X509Certificates;

namespace TORREBEX.WPF.WebBrowser.CefSharp63
{
    /// <summary>
    /// The server at Host asks for a client certificate; a handler picks one of Certificates as
    /// SelectedCertificate, and with none the engine's default stands.
    /// </summary>
    public class CefCertInfoEventArgs : EventArgs
    {
        public CefCertInfoEventArgs(string host, X509Certificate2Collection certificates)
        {
            Host = host;
            Certificates = certificates;
        }

        public string Host { get; private set; }

        public X509Certificate2Collection Certificates { get; private set; }

        public X509Certificate2 SelectedCertificate { get; set; }
    }
}
