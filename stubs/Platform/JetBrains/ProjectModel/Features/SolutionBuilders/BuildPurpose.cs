// Stand-in for the vendor platform's BuildPurpose: what a build is for (a plain build, or before a run or a debugging session).
namespace JetBrains.ProjectModel.Features.SolutionBuilders
{
  public enum BuildPurpose
  {
    Default,
    Run,
    Debug
  }
}
