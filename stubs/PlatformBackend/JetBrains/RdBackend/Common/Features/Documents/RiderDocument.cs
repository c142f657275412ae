// Stand-in for the vendor platform's RiderDocument: a backend document whose text follows the IDE's
// copy: its handler of the IDE's changes, its synchronizer and the data put on it.
using System;
using System.Collections.Generic;
using JetBrains.DocumentModel;
using JetBrains.Util;

namespace JetBrains.RdBackend.Common.Features.Documents
{
  public class RiderDocument : JetBrains.DocumentModel.impl.ManagedDocumentBase
  {
    private readonly Dictionary<object, object> myData = new Dictionary<object, object>();
    private string myText;

    public RiderDocument(string moniker, string text)
    {
      Moniker = moniker;
      myText = text;
    }

    public override string Moniker { get; }
    /// <summary>The path of the document's file (its moniker).</summary>
    public string FullPath => Moniker;

    /// <summary>The file of the document, the path its moniker names.</summary>
    public VirtualFileSystemPath Location => VirtualFileSystemPath.TryParse(Moniker, InteractionContext.Local);
    /// <summary>Whether the document is one of the IDE's sandboxes (an editor of text that is no file's).</summary>
    public bool IsSandboxed { get; set; }
    public HostProtocolDocumentOperationHandler Handler { get; set; }
    public IDocumentSynchronizer DocumentSynchronizer { get; set; }

    public override TextRange DocumentRange => new TextRange(0, GetText().Length);

    public override string GetText()
    {
      lock (myData) return myText;
    }

    public override event EventHandler<JetBrains.DataFlow.EventArgs<DocumentChange>> DocumentChanged;

    public override void SetText(string text)
    {
      lock (myData)
      {
        if (myText == text) return;
        myText = text;
      }
      DocumentChanged?.Invoke(this, new JetBrains.DataFlow.EventArgs<DocumentChange>(new DocumentChange(this)));
    }

    public override void PutData<T>(Key<T> key, T value)
    {
      lock (myData) myData[key] = value;
    }

    public override T GetData<T>(Key<T> key)
    {
      lock (myData) return myData.TryGetValue(key, out var value) ? (T)value : null;
    }

    public override string ToString() => Moniker;
  }
}
