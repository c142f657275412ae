// Stand-in for the vendor platform's IDocumentStorageHelpers: writes documents to their files.
namespace JetBrains.DocumentModel.Storage
{
  public interface IDocumentStorageHelpers
  {
    void SaveAllDocuments();
    void SaveDocument(IDocument document);
  }
}
