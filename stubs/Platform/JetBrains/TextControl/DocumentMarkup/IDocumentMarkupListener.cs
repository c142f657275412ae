// Stand-in for the vendor platform's IDocumentMarkupListener: told of the highlighters added to and
// removed from a document's markup.
namespace JetBrains.TextControl.DocumentMarkup
{
  public interface IDocumentMarkupListener
  {
    void OnAdded(IHighlighter highlighter);
    void OnRemoved(IHighlighter highlighter);
  }
}
