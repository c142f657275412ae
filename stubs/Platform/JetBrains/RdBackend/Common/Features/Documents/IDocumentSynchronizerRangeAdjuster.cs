// Stand-in for the vendor platform's IDocumentSynchronizerRangeAdjuster: moves ranges of a document
// along with the changes that a synchronizer applies.
namespace JetBrains.RdBackend.Common.Features.Documents
{
  public interface IDocumentSynchronizerRangeAdjuster
  {
    /// <summary>A range of the backend's document in the IDE's copy (the same, but for a sandbox's shifted text).</summary>
    JetBrains.Util.TextRange AdjustRangeForFrontend(JetBrains.Util.TextRange range) => range;

    /// <summary>An offset of the IDE's copy in the backend's document.</summary>
    int AdjustOffsetForBackend(int offset) => offset;

    /// <summary>An offset of the backend's document in the IDE's copy.</summary>
    int AdjustOffsetForFrontend(int offset) => offset;
  }
}
