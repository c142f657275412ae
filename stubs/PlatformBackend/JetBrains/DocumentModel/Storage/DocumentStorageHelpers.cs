// Stand-in for the vendor platform's document storage: writes the text of each document of a file
// that differs from the file's; one document is saved by the solution's document operations.
using System.IO;
using JetBrains.DocumentManagers;
using JetBrains.ProjectModel;

namespace JetBrains.DocumentModel.Storage
{
  [SolutionComponent]
  public class DocumentStorageHelpers : IDocumentStorageHelpers
  {
    private readonly DocumentManager myDocumentManager;
    private readonly ISolution mySolution;

    public DocumentStorageHelpers(DocumentManager documentManager, ISolution solution)
    {
      myDocumentManager = documentManager;
      mySolution = solution;
    }

    public void SaveDocument(IDocument document) =>
      mySolution.GetComponent<JetBrains.RdBackend.Common.Features.Documents.RiderDocumentOperationsImplCore>().SaveDocument(document);

    public void SaveAllDocuments()
    {
      foreach (var (file, document) in myDocumentManager.GetDocuments())
      {
        var path = file.Location.FileAccessPath;
        var text = document.GetText();
        if (!File.Exists(path) || File.ReadAllText(path) != text) File.WriteAllText(path, text);
      }
    }
  }
}
