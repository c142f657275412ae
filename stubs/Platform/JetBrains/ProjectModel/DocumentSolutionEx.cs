// Stand-in for the vendor platform's helper from a document to its solution: the backend holds one
// solution at a time, whose documents all are.
using JetBrains.DocumentModel;

namespace JetBrains.ProjectModel
{
  public static class DocumentSolutionEx
  {
    /// <summary>The open solution; null while none is open.</summary>
    public static ISolution TryGetSolution(this IDocument document) =>
      document == null ? null : JetBrains.MelbeTra.Resources.Shell.Shell.Instance?.TryGetComponent<SolutionsManager>()?.Solution;
  }
}
