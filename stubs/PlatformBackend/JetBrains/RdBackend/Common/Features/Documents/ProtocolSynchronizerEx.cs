// Stand-in for the vendor platform's helpers of a document's synchronizer with the IDE's copy.
using JetBrains.DocumentModel;

namespace JetBrains.RdBackend.Common.Features.Documents
{
  public static class ProtocolSynchronizerEx
  {
    /// <summary>The document's synchronizer with the IDE's copy, or null for a document the IDE has not opened.</summary>
    public static IProtocolDocumentSynchronizer GetProtocolSynchronizerSafe(this IDocument document) =>
      (document as RiderDocument)?.DocumentSynchronizer as IProtocolDocumentSynchronizer;

    /// <summary>The document's synchronizer with the IDE's copy; throws for a document the IDE has not opened.</summary>
    public static IProtocolDocumentSynchronizer GetProtocolSynchronizer(this IDocument document) =>
      document.GetProtocolSynchronizerSafe() ?? throw new System.InvalidOperationException($"{document} has no synchronizer with the IDE's copy");
  }
}
