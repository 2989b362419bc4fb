// Stands in for Microsoft.mshtml's HTMLDocument (not served): the loaded page's document, only
// handed on as an event payload. A browser's document that is not one of these arrives as null.
namespace mshtml
{
    public interface HTMLDocument
    {
    }
}
