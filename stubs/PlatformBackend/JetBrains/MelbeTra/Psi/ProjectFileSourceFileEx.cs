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

    /// <summary>The source file of the project file in the target framework: its one source file (the code model's stand-in makes one for all target frameworks).</summary>
    public static IPsiSourceFile ToSourceFile(this IProjectFile projectFile, JetBrains.Util.Dotnet.TargetFrameworkIds.TargetFrameworkId targetFrameworkId) => projectFile.ToSourceFile();

    /// <summary>The source files of the project file: its one source file (the code model's stand-in makes one for all target frameworks).</summary>
    public static System.Collections.Generic.IEnumerable<IPsiSourceFile> ToSourceFiles(this IProjectFile projectFile)
    {
      var sourceFile = projectFile.ToSourceFile();
      return sourceFile == null ? System.Array.Empty<IPsiSourceFile>() : new[] { sourceFile };
    }

    /// <summary>The code model's module of the project file.</summary>
    public static JetBrains.MelbeTra.Psi.Modules.IPsiModule GetPsiModule(this IProjectFile projectFile) => projectFile.ToSourceFile()?.PsiModule;

    /// <summary>The tree of the primary language of the project file's source file, or null.</summary>
    public static JetBrains.MelbeTra.Psi.Tree.IFile GetPrimaryPsiFile(this IProjectFile projectFile) => projectFile.ToSourceFile()?.GetPrimaryPsiFile();

    /// <summary>The primary syntax tree of the file's code-model file that the predicate accepts, null where there is none.</summary>
    public static JetBrains.MelbeTra.Psi.Tree.IFile GetPrimaryPsiFile(this IProjectFile projectFile, System.Func<IPsiSourceFile, bool> predicate) =>
      projectFile.ToSourceFile() is { } sourceFile && predicate(sourceFile) ? sourceFile.GetPrimaryPsiFile() : null;
  }
}
