// Stand-in for the vendor platform's RiderFileSystemDocumentHandler: the handler of a document that
// follows its file on disk.
namespace JetBrains.RdBackend.Common.Features.Documents
{
  public class RiderFileSystemDocumentHandler
  {
  }
}
