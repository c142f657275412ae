// Stand-in for the vendor platform's RecoverableDocumentSynchronizer: keeps a backend document in
// step with the IDE's copy through the text buffer protocol: each change of the IDE's buffer is
// applied to the document, and the document is recovered (set to the buffer's text) once the
// solution's document operations are ready.
using JetBrains.Application.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.RdBackend.Common.Features.Shared;
using JetBrains.Rider.Model;

namespace JetBrains.RdBackend.Common.Features.Documents
{
  public sealed class RecoverableDocumentSynchronizer : IProtocolDocumentSynchronizer
  {
    private RecoverableDocumentSynchronizer(RdDocumentModel documentModel) { DocumentModel = documentModel; }

    public RdDocumentModel DocumentModel { get; }

    public static IDocumentSynchronizer Create(Lifetime lifetime, RdDocumentId documentId, RiderTextBufferDocumentModel documentModel, RiderDocument document,
      bool projectFileCreated, RiderProjectDocumentOperationModel operationModel, IShellLocks locks, IRiderAssertion assertion,
      IDocumentSynchronizerRangeAdjuster rangeAdjuster)
    {
      var synchronizer = new RecoverableDocumentSynchronizer(documentModel);
      document.DocumentSynchronizer = synchronizer;
      documentModel.Text.Advise(lifetime, change => document.SetText(change.ApplyTo(document.GetText())));
      operationModel.IsReady.WhenTrue(lifetime, _ => document.SetText(documentModel.Text.Text));
      return synchronizer;
    }
  }
}
