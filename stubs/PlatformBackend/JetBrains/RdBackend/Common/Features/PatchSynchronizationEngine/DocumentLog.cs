// Stand-in for the vendor platform's DocumentLog: the changes of a document made by one client,
// from a version on.
using System.Collections.Generic;
using JetBrains.Rd;
using JetBrains.Rd.Text;
using JetBrains.Rider.Model;

namespace JetBrains.RdBackend.Common.Features.PatchSynchronizationEngine
{
  public sealed class DocumentLog
  {
    private readonly List<RdTextChange> myChanges = new List<RdTextChange>();

    public DocumentLog(ClientId clientId, RdDocumentId documentId, long startVersion)
    {
      ClientId = clientId;
      DocumentId = documentId;
      StartVersion = startVersion;
    }

    public ClientId ClientId { get; }
    public RdDocumentId DocumentId { get; }
    public long StartVersion { get; }

    public void Add(RdTextChange change)
    {
      lock (myChanges) myChanges.Add(change);
    }
  }
}
