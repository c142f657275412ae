// Stand-in for the vendor platform's DocumentManagerUtil: the document of a project file, from its
// solution's document manager.
using JetBrains.DocumentModel;
using JetBrains.ProjectModel;

namespace JetBrains.DocumentManagers
{
  public static class DocumentManagerUtil
  {
    public static IDocument GetDocument(this IProjectFile projectFile) =>
      projectFile.GetSolution().GetComponent<DocumentManager>().GetOrCreateDocument(projectFile);
  }
}
