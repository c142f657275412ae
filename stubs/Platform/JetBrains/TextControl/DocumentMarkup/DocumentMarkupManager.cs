// Stand-in for the vendor platform's DocumentMarkupManager: creates the markup of a document once,
// with its suppressor, and keeps it while the document lives.
using System.Runtime.CompilerServices;
using JetBrains.DocumentModel;
using JetBrains.Lifetimes;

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

    /// <summary>The markup lives as long as its document, so it outlives the lifetime given.</summary>
    public IDocumentMarkup GetMarkupModelAndKeepAlive(Lifetime lifetime, IDocument document) => GetMarkupModel(document);

    public void AdviseMarkupEvents(Lifetime lifetime, IDocument document, IDocumentMarkupListener listener)
    {
      var markup = GetMarkupModel(document);
      markup.HighlighterAdded.Advise(lifetime, listener.OnAdded);
      markup.HighlighterRemoved.Advise(lifetime, listener.OnRemoved);
    }
  }
}
