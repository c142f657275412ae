// Stand-in for the vendor platform's IDocumentHost: the documents that the IDE has open, as the
// backend holds them.
using System;
using JetBrains.DocumentModel;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model;

namespace JetBrains.RdBackend.Common.Features.Documents
{
  public interface IDocumentHost
  {
    /// <summary>Views each open document (its id, backend document and model) for as long as it stays open.</summary>
    void ViewDocuments(Lifetime lifetime, Action<Lifetime, RdDocumentId, IDocument, IDocumentViewModel> handler);

    /// <summary>The backend document of an open document, or null.</summary>
    RiderDocument TryGetDocument(RdDocumentId documentId);
  }
}
