// Stand-in for the vendor platform's CompilationOrder: whether projects build one after another.
namespace JetBrains.ProjectModel.Features.SolutionBuilders
{
  public enum CompilationOrder
  {
    PARALLEL,
    SEQUENTIALLY
  }
}
