// Stand-in for the vendor platform's DocumentMarkup: the highlighters of a document, each with an
// id of its own, and the data that features put on the markup. Adding and removing highlighters
// is told to the markup's listeners.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.DocumentModel;
using JetBrains.Util;

namespace JetBrains.TextControl.DocumentMarkup
{
  public class DocumentMarkup : IDocumentMarkup
  {
    private static long ourNextId;
    private readonly List<IHighlighter> myHighlighters = new List<IHighlighter>();
    private readonly Dictionary<object, object> myData = new Dictionary<object, object>();

    public DocumentMarkup(IDocument document) { Document = document; }

    public IDocument Document { get; }
    public ISignal<IHighlighter> HighlighterAdded { get; } = new Signal<IHighlighter>();
    public ISignal<IHighlighter> HighlighterRemoved { get; } = new Signal<IHighlighter>();

    public IHighlighter AddHighlighter(TextRange range, string attributeId, int layer, object userData)
    {
      var highlighter = new Highlighter(Interlocked.Increment(ref ourNextId), range, attributeId, layer, userData);
      lock (myHighlighters) myHighlighters.Add(highlighter);
      HighlighterAdded.Fire(highlighter);
      return highlighter;
    }

    public void RemoveHighlighter(IHighlighter highlighter)
    {
      bool removed;
      lock (myHighlighters) removed = myHighlighters.Remove(highlighter);
      if (removed) HighlighterRemoved.Fire(highlighter);
    }

    public void RemoveAllHighlighters()
    {
      foreach (var highlighter in GetHighlightersEnumerable().ToList()) RemoveHighlighter(highlighter);
    }

    public IEnumerable<IHighlighter> GetHighlightersEnumerable()
    {
      lock (myHighlighters) return myHighlighters.ToList();
    }

    public IReadOnlyList<IHighlighter> GetHighlightersOver(TextRange range, OnWriteLockRequestedBehavior behavior, Func<IHighlighter, bool> filter) =>
      GetHighlightersEnumerable().Where(h => h.Range.IntersectsOrContacts(range) && (filter == null || filter(h))).ToList();

    /// <summary>Groups the changes until the cookie is disposed (each change is told as it is made).</summary>
    public IDisposable BatchChangeCookie(string name) => new BatchCookie();

    public T GetData<T>(Key<T> key) where T : class
    {
      lock (myData) return myData.TryGetValue(key, out var value) ? (T)value : null;
    }

    public void PutData<T>(Key<T> key, T value) where T : class
    {
      lock (myData) myData[key] = value;
    }

    private sealed class BatchCookie : IDisposable
    {
      public void Dispose() { }
    }

    private sealed class Highlighter : IHighlighter
    {
      public Highlighter(long id, TextRange range, string attributeId, int layer, object userData)
      {
        Id = id;
        Range = range;
        AttributeId = attributeId;
        Layer = layer;
        UserData = userData;
      }

      public long Id { get; }
      public TextRange Range { get; }
      public string AttributeId { get; }
      public int? Layer { get; }
      public object UserData { get; }
      public override string ToString() => $"{AttributeId} {Range}";
    }
  }
}
