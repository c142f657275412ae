// Stand-in for the vendor platform's ITextControl: an editor of a document (a host of the IDE's
// editor), with the data that features put on it.
using JetBrains.DocumentModel;
using JetBrains.Lifetimes;
using JetBrains.Util;

namespace JetBrains.TextControl
{
  public interface ITextControl
  {
    Lifetime Lifetime { get; }
    IDocument Document { get; }
    ITextControlWindow Window { get; }
    ITextControlCaret Caret { get; }
    /// <summary>The editor's selected ranges (the editor is the IDE's: none is selected here).</summary>
    ISelection Selection => new TextControlSelection();
    T GetData<T>(Key<T> key) where T : class;
    void PutData<T>(Key<T> key, T value) where T : class;
  }
}
