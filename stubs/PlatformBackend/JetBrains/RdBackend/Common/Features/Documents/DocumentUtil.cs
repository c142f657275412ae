// Stand-in for the vendor platform's helpers of the documents that the IDE opens: the path of a document's file,
// and whether it is a sandbox.
using JetBrains.DocumentModel;
using JetBrains.ProjectModel;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.RdBackend.Common.Features.Documents
{
  public static class DocumentUtil
  {
    /// <summary>The path of the document's file; empty for a document of no file.</summary>
    public static VirtualFileSystemPath GetDocumentPath(ISolution solution, RdDocumentId documentId, VirtualFileSystemPath defaultPath = null) =>
      documentId is RdFileDocumentId fileId && VirtualFileSystemPath.TryParse(fileId.FilePath, InteractionContext.Local) is { IsEmpty: false } path
        ? path
        : defaultPath ?? VirtualFileSystemPath.GetEmptyPathFor(InteractionContext.Local);

    /// <summary>The path of the document's file as the IDE's model sends it; empty for a document of no file.</summary>
    public static string GetDocumentPathValue(this ISolution solution, RdDocumentId documentId) => GetDocumentPath(solution, documentId).FullPath;

    /// <summary>The host of the documents that the IDE opens in the solution.</summary>
    public static DocumentHostBase GetDocumentHost(ISolution solution) => solution.GetDocumentHost();

    /// <summary>Whether the document is one of the IDE's sandboxes (a fragment edited outside its file).</summary>
    public static bool IsSandbox(IDocument document) => document is RiderDocument { IsSandboxed: true };
  }
}
