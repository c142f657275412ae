// Stand-in for the vendor platform's source file of a project file: that of the project file's document.
using JetBrains.DocumentManagers;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Psi
{
  public static class ProjectFileSourceFileEx
  {
    public static IPsiSourceFile ToSourceFile(this IProjectFile projectFile)
    {
      var solution = projectFile.GetSolution();
      return solution.GetComponent<DocumentManager>().GetOrCreateDocument(projectFile).GetPsiSourceFile(solution);
    }
  }
}
