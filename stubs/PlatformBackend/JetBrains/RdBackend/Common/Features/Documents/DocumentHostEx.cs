// Stand-in for the vendor platform's helpers of the document host: the solution's host of the documents that the IDE opens.
using JetBrains.ProjectModel;

namespace JetBrains.RdBackend.Common.Features.Documents
{
  public static class DocumentHostEx
  {
    public static DocumentHostBase GetDocumentHost(this ISolution solution) => solution.GetComponent<DocumentHostBase>();
  }
}
