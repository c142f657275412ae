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

    /// <summary>The tree of the primary language of the project file's source file, or null.</summary>
    public static JetBrains.MelbeTra.Psi.Tree.IFile GetPrimaryPsiFile(this IProjectFile projectFile) => projectFile.ToSourceFile()?.GetPrimaryPsiFile();
  }
}
