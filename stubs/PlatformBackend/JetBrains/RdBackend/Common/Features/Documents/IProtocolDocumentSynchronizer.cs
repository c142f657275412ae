// Stand-in for the vendor platform's IProtocolDocumentSynchronizer: a synchronizer whose document
// takes its content from the IDE over the protocol, through the document's model.
using JetBrains.Rider.Model;

namespace JetBrains.RdBackend.Common.Features.Documents
{
  public interface IProtocolDocumentSynchronizer : IDocumentSynchronizer
  {
    RdDocumentModel DocumentModel { get; }

    /// <summary>Moves ranges between the document and the IDE's copy (which are the same, for a document of no sandbox).</summary>
    IDocumentSynchronizerRangeAdjuster RangeAdjuster => SameRanges.Instance;

    private sealed class SameRanges : IDocumentSynchronizerRangeAdjuster
    {
      public static readonly SameRanges Instance = new SameRanges();
    }
  }
}
