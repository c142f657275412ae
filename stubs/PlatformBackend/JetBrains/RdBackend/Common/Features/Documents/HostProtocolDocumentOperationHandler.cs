// Stand-in for the vendor platform's HostProtocolDocumentOperationHandler: the handler through
// which a backend document's own changes go to the IDE's copy of it.
using JetBrains.Application.Threading;
using JetBrains.Rider.Model;

namespace JetBrains.RdBackend.Common.Features.Documents
{
  public class HostProtocolDocumentOperationHandler
  {
    public HostProtocolDocumentOperationHandler(string name, IDocumentViewModel documentModel, RdDocumentId documentId, IShellLocks locks)
    {
      Name = name;
      DocumentModel = documentModel;
      DocumentId = documentId;
      Locks = locks;
    }

    public string Name { get; }
    public IDocumentViewModel DocumentModel { get; }
    public RdDocumentId DocumentId { get; }
    protected IShellLocks Locks { get; }
  }
}
