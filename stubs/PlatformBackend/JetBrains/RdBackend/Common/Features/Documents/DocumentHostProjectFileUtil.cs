// Stand-in for the vendor platform's DocumentHostProjectFileUtil: the project file of a document
// that the IDE opens, a miscellaneous file of the solution when no project holds it.
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Impl;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.RdBackend.Common.Features.Documents
{
  public static class DocumentHostProjectFileUtil
  {
    public static IProjectFile GetOrCreateProjectFile(ISolution solution, VirtualFileSystemPath location, RdDocumentId documentId) =>
      GetOrCreateProjectFile(solution, location, documentId, out _);

    public static IProjectFile GetOrCreateProjectFile(ISolution solution, VirtualFileSystemPath location, RdDocumentId documentId, out bool projectFileCreated) =>
      ((SolutionElement)solution).GetOrCreateMiscFile(location, out projectFileCreated);
  }
}
