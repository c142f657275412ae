// Stand-in for the vendor platform's IRiderDocumentSavingSuppressor: a solution component that may
// keep documents from being saved.
namespace JetBrains.RdBackend.Common.Features.Documents
{
  public interface IRiderDocumentSavingSuppressor
  {
  }
}
