// Stand-in for the vendor platform's IDocumentMarkup: the highlighters of a document.
using System;
using System.Collections.Generic;
using JetBrains.Collections.Viewable;
using JetBrains.DocumentModel;
using JetBrains.Util;

namespace JetBrains.TextControl.DocumentMarkup
{
  public interface IDocumentMarkup
  {
    IDocument Document { get; }
    ISignal<IHighlighter> HighlighterAdded { get; }
    ISignal<IHighlighter> HighlighterRemoved { get; }
    IHighlighter AddHighlighter(TextRange range, string attributeId, int layer, object userData);
    void RemoveHighlighter(IHighlighter highlighter);
    void RemoveAllHighlighters();
    IEnumerable<IHighlighter> GetHighlightersEnumerable();
    IReadOnlyList<IHighlighter> GetHighlightersOver(TextRange range, OnWriteLockRequestedBehavior behavior, Func<IHighlighter, bool> filter);
    IDisposable BatchChangeCookie(string name);
    T GetData<T>(Key<T> key) where T : class;
    void PutData<T>(Key<T> key, T value) where T : class;
  }
}
