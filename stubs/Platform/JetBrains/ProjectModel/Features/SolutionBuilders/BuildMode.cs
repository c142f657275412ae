// Stand-in for the vendor platform's BuildMode: what a build of the solution does.
namespace JetBrains.ProjectModel.Features.SolutionBuilders
{
  public enum BuildMode
  {
    BUILD,
    REBUILD,
    CLEAN
  }
}
