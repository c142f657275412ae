// Stand-in for the vendor platform's helpers of a syntax node: the project of its file, and the
// code-model module of that project.
using JetBrains.MelbeTra.Psi.Modules;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Psi.Tree
{
  public static class TreeNodeProjectEx
  {
    public static IProject GetProject(this ITreeNode node) => node.GetSourceFile()?.ToProjectFile()?.GetProject();

    public static IPsiModule GetPsiModule(this ITreeNode node) => node.GetProject() is { } project ? new ProjectPsiModule(project) : null;

    private sealed record ProjectPsiModule(IProject Project) : IPsiModule
    {
      public string Name => Project.Name;
      public ISolution GetSolution() => Project.GetSolution();
    }
  }
}
