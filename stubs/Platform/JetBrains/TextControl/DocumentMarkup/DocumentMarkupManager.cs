// Stand-in for the vendor platform's DocumentMarkupManager: creates the markup of a document once,
// with its suppressor, and keeps it while the document lives.
using System.Runtime.CompilerServices;
using JetBrains.DocumentModel;

namespace JetBrains.TextControl.DocumentMarkup
{
  [JetBrains.Application.ShellComponent]
  public class DocumentMarkupManager : IDocumentMarkupManager
  {
    private readonly ConditionalWeakTable<IDocument, IDocumentMarkup> myMarkups = new ConditionalWeakTable<IDocument, IDocumentMarkup>();

    public IDocumentMarkup GetMarkupModel(IDocument document) => myMarkups.GetValue(document, d =>
    {
      DocumentMarkupSuppressorEx.Register(d, new DocumentMarkupSuppressor());
      return new DocumentMarkup(d);
    });

    public IDocumentMarkup TryGetMarkupModel(IDocument document) => myMarkups.TryGetValue(document, out var markup) ? markup : null;
  }
}
