// Stand-in for the vendor platform's IDocumentMarkupManager: the markup of each document.
using JetBrains.DocumentModel;
using JetBrains.Lifetimes;

namespace JetBrains.TextControl.DocumentMarkup
{
  public interface IDocumentMarkupManager
  {
    IDocumentMarkup GetMarkupModel(IDocument document);
    IDocumentMarkup TryGetMarkupModel(IDocument document);

    /// <summary>The markup of the document, kept for the lifetime given.</summary>
    IDocumentMarkup GetMarkupModelAndKeepAlive(Lifetime lifetime, IDocument document);

    /// <summary>Tells the listener of the highlighters added to and removed from the document's markup, for the lifetime given.</summary>
    void AdviseMarkupEvents(Lifetime lifetime, IDocument document, IDocumentMarkupListener listener);
  }
}
