// Stand-in for the vendor platform's helpers of document ids.
using JetBrains.Rider.Model;

namespace JetBrains.RdBackend.Common.Features.Documents
{
  public static class DocumentIdEx
  {
    public static string ToDebugString(this RdDocumentId documentId) =>
      documentId is RdFileDocumentId fileId ? "file:" + fileId.FilePath : documentId?.ToString() ?? "<null>";

    /// <summary>The id the IDE knows the project file's document by: its path.</summary>
    public static RdDocumentId CreateDocumentId(this JetBrains.ProjectModel.IProjectFile projectFile) =>
      new RdFileDocumentId(projectFile.Location.FullPath);
  }
}
