// Stand-in for the vendor platform's BuildPurpose: what a build is for (a plain build, or before a run, a debugging session or tests).
namespace JetBrains.ProjectModel.Features.SolutionBuilders
{
  public enum BuildPurpose
  {
    Default,
    Run,
    Debug,
    Test,
    Build = Default
  }
}
