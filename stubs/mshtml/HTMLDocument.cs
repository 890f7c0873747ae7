// Stand-in for the mshtml interop assembly (Microsoft.mshtml): the IE document, with only the
// member that IEWebBrowser reads.
namespace mshtml
{
    public interface HTMLDocument
    {
        string title { get; set; }
    }
}
