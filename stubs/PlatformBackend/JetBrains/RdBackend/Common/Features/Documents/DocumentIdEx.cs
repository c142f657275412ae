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

    /// <summary>The same id, with the path as the project model has it (not normalized).</summary>
    public static RdDocumentId CreateDocumentIdUnnormalized(this JetBrains.ProjectModel.IProjectFile projectFile) => projectFile.CreateDocumentId();

    /// <summary>The id of the source file's document: its path.</summary>
    public static RdDocumentId CreateDocumentIdUnnormalized(this JetBrains.MelbeTra.Psi.IPsiSourceFileWithLocation sourceFile) =>
      new RdFileDocumentId(JetBrains.MelbeTra.Psi.PsiSourceFileEx.GetLocation(sourceFile).FullPath);
  }
}
