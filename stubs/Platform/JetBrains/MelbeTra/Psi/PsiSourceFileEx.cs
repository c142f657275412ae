// Stand-in for the vendor platform's helpers of source files: their solution, their settings.
using JetBrains.Application.Settings;
using JetBrains.ProjectModel;
using JetBrains.Util;

namespace JetBrains.MelbeTra.Psi
{
  public static class PsiSourceFileEx
  {
    /// <summary>The project of the source file's project file, or null.</summary>
    public static JetBrains.ProjectModel.IProject GetProject(this IPsiSourceFile sourceFile) => sourceFile.ToProjectFile()?.GetProject();

    public static ISolution GetSolution(this IPsiSourceFile sourceFile) => sourceFile.PsiModule?.GetSolution();
    public static ISolution GetSolution(this IDeclaredElement element) => element.GetPsiServices().Solution;

  public static ISolution GetSolution(this JetBrains.MelbeTra.Psi.Tree.ITreeNode node) => node.GetSourceFile()?.GetSolution();

  /// <summary>The path of the file's document (empty for a document of no file).</summary>
  public static VirtualFileSystemPath GetLocation(this IPsiSourceFile sourceFile) =>
    System.IO.Path.IsPathRooted(sourceFile.Document?.Moniker ?? "") ? VirtualFileSystemPath.Parse(sourceFile.Document.Moniker, InteractionContext.Local) : VirtualFileSystemPath.GetEmptyPathFor(InteractionContext.Local);
  }
}
