// Stand-in for the vendor platform's ManagedDocumentBase: a document whose text the backend holds and
// changes, with the encoding that its file is saved in.
using System;
using System.Text;
using JetBrains.Util;

namespace JetBrains.DocumentModel.impl
{
  public abstract class ManagedDocumentBase : IDocument
  {
    public abstract string Moniker { get; }
    public abstract TextRange DocumentRange { get; }
    public abstract event EventHandler<JetBrains.DataFlow.EventArgs<DocumentChange>> DocumentChanged;
    public abstract string GetText();
    public abstract void SetText(string text);
    public abstract T GetData<T>(Key<T> key) where T : class;
    public abstract void PutData<T>(Key<T> key, T value) where T : class;

    /// <summary>The encoding that the document's file is saved in; null for the file's own.</summary>
    public Encoding Encoding { get; set; }

    /// <summary>Whether the document holds a text that is not to be saved yet.</summary>
    public bool IsInTemporaryState { get; set; }

    public int GetTextLength() => GetText().Length;

    public void ReplaceText(TextRange range, string text)
    {
      var old = GetText();
      SetText(old.Substring(0, range.StartOffset) + text + old.Substring(range.EndOffset));
    }
  }
}
