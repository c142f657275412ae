// Stand-in for the vendor platform's IDocumentViewModel: the backend's view of a document that the
// IDE has open.
using JetBrains.Rd.Tasks;
using JetBrains.Rd.Text.Impl;

namespace JetBrains.RdBackend.Common.Features.Documents
{
  public interface IDocumentViewModel
  {
    RdTextBuffer Text { get; }
    IRdEndpoint<string, string> CompareAllTextTask { get; }
  }
}
