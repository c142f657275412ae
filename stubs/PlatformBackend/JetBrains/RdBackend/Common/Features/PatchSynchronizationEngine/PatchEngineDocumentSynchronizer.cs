// Stand-in for the vendor platform's PatchEngineDocumentSynchronizer: keeps a backend document in
// step with the IDE's copy through versioned changes: each change of the IDE's buffer counts the
// version up, is logged and applied to the document.
using JetBrains.Application.Threading;
using JetBrains.Rd.Text;
using JetBrains.RdBackend.Common.Features.Documents;
using JetBrains.Rider.Model;

namespace JetBrains.RdBackend.Common.Features.PatchSynchronizationEngine
{
  public sealed class PatchEngineDocumentSynchronizer : PatchEngineDocumentSynchronizerBase, IProtocolDocumentSynchronizer
  {
    private readonly RdDocumentModel myDocumentModel;
    private readonly RiderDocument myDocument;

    public PatchEngineDocumentSynchronizer(IShellLocks locks, RdDocumentId documentId, RdDocumentModel documentModel, RiderDocument document,
      DocumentVersionHolder version, DocumentLog log, PatchOperationsEngine engine, IDocumentSynchronizerRangeAdjuster rangeAdjuster)
    {
      myDocumentModel = documentModel;
      myDocument = document;
      document.DocumentSynchronizer = this;
      documentModel.Text.Advise(documentModel.BindLifetime, change =>
      {
        version.Increment();
        log.Add(change);
        document.SetText(change.ApplyTo(document.GetText()));
      });
    }

    public RdDocumentModel DocumentModel => myDocumentModel;

    /// <summary>The version of the IDE's copy that the document holds now.</summary>
    public RdDocumentVersion DocumentVersion => new RdDocumentVersion(myDocumentModel.Text.Version);

    /// <summary>Sends the backend document's text to the IDE's copy, as its first change.</summary>
    public void SendInitialTextChange() => myDocumentModel.Text.Reset(myDocument.GetText());
  }
}
