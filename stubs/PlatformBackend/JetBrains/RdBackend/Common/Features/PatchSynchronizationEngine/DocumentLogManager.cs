// Stand-in for the vendor platform's DocumentLogManager: the change log of each document and
// client, while its lifetime lasts.
using System.Collections.Concurrent;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rider.Model;

namespace JetBrains.RdBackend.Common.Features.PatchSynchronizationEngine
{
  public sealed class DocumentLogManager
  {
    private readonly ConcurrentDictionary<(ClientId, RdDocumentId), DocumentLog> myLogs = new ConcurrentDictionary<(ClientId, RdDocumentId), DocumentLog>();

    public DocumentLog Register(Lifetime lifetime, ClientId clientId, RdDocumentId documentId, long startVersion)
    {
      var log = new DocumentLog(clientId, documentId, startVersion);
      myLogs[(clientId, documentId)] = log;
      lifetime.OnTermination(() => myLogs.TryRemove((clientId, documentId), out _));
      return log;
    }
  }
}
