// Stand-in for the vendor platform's helpers of the documents that the IDE names, in the solution or outside it:
// the path of a document, by the document utilities.
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.Documents;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.RdBackend.Common.Features.ExternalSources
{
  public static class ExternalSourcesDocumentEx
  {
    public static VirtualFileSystemPath GetDocumentPath(this ISolution solution, RdDocumentId documentId) => DocumentUtil.GetDocumentPath(solution, documentId);
  }
}
