// Stand-in for the vendor platform's FilteringHostProtocolDocumentOperationHandler: a handler that
// passes on only some of the document's changes.
using JetBrains.Application.Threading;
using JetBrains.Rider.Model;

namespace JetBrains.RdBackend.Common.Features.Documents
{
  public class FilteringHostProtocolDocumentOperationHandler : HostProtocolDocumentOperationHandler
  {
    public FilteringHostProtocolDocumentOperationHandler(string name, IDocumentViewModel documentModel, RdDocumentId documentId, IShellLocks locks)
      : base(name, documentModel, documentId, locks)
    {
    }
  }
}
