// Stand-in for the vendor platform's IDocumentSynchronizerRangeAdjuster: moves ranges of a document
// along with the changes that a synchronizer applies.
namespace JetBrains.RdBackend.Common.Features.Documents
{
  public interface IDocumentSynchronizerRangeAdjuster
  {
  }
}
