// Stand-in for the vendor platform's IDocumentHostEngineProvider: the document host engine in use.
namespace JetBrains.RdBackend.Common.Features.Documents
{
  public interface IDocumentHostEngineProvider
  {
    IDocumentHostEngine GetEngine();
  }
}
