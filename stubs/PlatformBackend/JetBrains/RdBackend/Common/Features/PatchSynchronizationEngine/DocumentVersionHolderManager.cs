// Stand-in for the vendor platform's DocumentVersionHolderManager: the version holder of each
// document, while its lifetime lasts.
using System.Collections.Concurrent;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model;

namespace JetBrains.RdBackend.Common.Features.PatchSynchronizationEngine
{
  public sealed class DocumentVersionHolderManager
  {
    private readonly ConcurrentDictionary<RdDocumentId, DocumentVersionHolder> myHolders = new ConcurrentDictionary<RdDocumentId, DocumentVersionHolder>();

    public DocumentVersionHolder CreateVersionHolder(Lifetime lifetime, RdDocumentId documentId)
    {
      var holder = new DocumentVersionHolder();
      myHolders[documentId] = holder;
      lifetime.OnTermination(() => myHolders.TryRemove(documentId, out _));
      return holder;
    }
  }
}
