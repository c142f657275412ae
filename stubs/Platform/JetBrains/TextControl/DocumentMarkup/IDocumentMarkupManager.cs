// Stand-in for the vendor platform's IDocumentMarkupManager: the markup of each document.
using JetBrains.DocumentModel;

namespace JetBrains.TextControl.DocumentMarkup
{
  public interface IDocumentMarkupManager
  {
    IDocumentMarkup GetMarkupModel(IDocument document);
    IDocumentMarkup TryGetMarkupModel(IDocument document);
  }
}
