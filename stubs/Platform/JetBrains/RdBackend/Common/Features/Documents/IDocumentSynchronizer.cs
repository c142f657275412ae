// Stand-in for the vendor platform's IDocumentSynchronizer: keeps a backend document and the IDE's
// copy of it in step.
namespace JetBrains.RdBackend.Common.Features.Documents
{
  public interface IDocumentSynchronizer
  {
  }
}
