// Stand-in for the vendor platform's BackendDocumentSynchronizerWithTypingSession: keeps a backend
// document in step with the other side's copy through the text buffer protocol: the document takes
// the buffer's text, then each change of the buffer is applied to it.
using JetBrains.Application.Threading;
using JetBrains.Lifetimes;
using JetBrains.RdBackend.Common.Features.Shared;
using JetBrains.Rider.Model;

namespace JetBrains.RdBackend.Common.Features.Documents
{
  public sealed class BackendDocumentSynchronizerWithTypingSession : IProtocolDocumentSynchronizer
  {
    private BackendDocumentSynchronizerWithTypingSession(RdDocumentModel documentModel) { DocumentModel = documentModel; }

    public RdDocumentModel DocumentModel { get; }

    public static IDocumentSynchronizer Create(Lifetime lifetime, RdDocumentId documentId, RdTextBufferDocumentModel documentModel, RiderDocument document,
      bool projectFileCreated, IShellLocks locks, IRiderAssertion assertion, IDocumentSynchronizerRangeAdjuster rangeAdjuster)
    {
      var synchronizer = new BackendDocumentSynchronizerWithTypingSession(documentModel);
      document.DocumentSynchronizer = synchronizer;
      document.SetText(documentModel.Text.Text);
      documentModel.Text.Advise(lifetime, change => document.SetText(change.ApplyTo(document.GetText())));
      return synchronizer;
    }
  }
}
