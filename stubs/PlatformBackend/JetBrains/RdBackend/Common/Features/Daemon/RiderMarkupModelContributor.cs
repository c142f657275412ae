// Stand-in for the vendor platform's RiderMarkupModelContributor: follows the highlighters of a
// backend document's markup, by id, while its lifetime lasts. The protocol's highlighter model is
// abstract (its kinds are the IDE's own subclasses, not in this repository), so the stand-in sends
// none of them; removals still reach the document's markup model.
using System.Collections.Concurrent;
using JetBrains.DocumentModel;
using JetBrains.Lifetimes;
using JetBrains.Rd.Base;
using JetBrains.Rider.Model;
using JetBrains.TextControl.DocumentMarkup;
using JetBrains.Util;

namespace JetBrains.RdBackend.Common.Features.Daemon
{
  public class RiderMarkupModelContributor : IRiderMarkupModelAdapter
  {
    private readonly MarkupDocumentExtension myModel;
    private readonly ConcurrentDictionary<long, IHighlighter> myHighlighters = new ConcurrentDictionary<long, IHighlighter>();

    public RiderMarkupModelContributor(Lifetime lifetime, IDocumentMarkup documentMarkup, MarkupDocumentExtension model)
    {
      DocumentMarkup = documentMarkup;
      myModel = model;
      foreach (var highlighter in documentMarkup.GetHighlightersEnumerable()) Add(highlighter);
      documentMarkup.HighlighterAdded.Advise(lifetime, Add);
      documentMarkup.HighlighterRemoved.Advise(lifetime, highlighter =>
      {
        myHighlighters.TryRemove(highlighter.Id, out _);
        myModel.Highlighters.Remove(highlighter.Id);
      });
    }

    public IDocumentMarkup DocumentMarkup { get; }
    public IDocument Document => DocumentMarkup.Document;

    private void Add(IHighlighter highlighter)
    {
      myHighlighters[highlighter.Id] = highlighter;
    }

    public T GetExtension<T>(Key<T> key) where T : RdBindableBase, new() => myModel.GetOrCreateExtension(key.Name, () => new T());

    public IHighlighter GetHighlighter(long id) => myHighlighters.TryGetValue(id, out var highlighter) ? highlighter : null;
  }
}
