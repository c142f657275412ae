// Stand-in for the vendor platform's TreeNodeExtensions: the project and code-model module of a
// syntax tree's node, through its source file.
using JetBrains.MelbeTra.Psi.Modules;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Psi
{
  public static class TreeNodeExtensions
  {
    public static IProject GetProject(this ITreeNode node) => node.GetSourceFile()?.ToProjectFile()?.GetProject();

    public static IPsiModule GetPsiModule(this ITreeNode node) => node.GetSourceFile()?.PsiModule;
    public static IPsiModule GetPsiModule(this IPsiSourceFile sourceFile) => sourceFile.PsiModule;
  }
}
