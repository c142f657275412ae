// Stand-in for the vendor platform's BuildRunState: where a build request is in its run.
namespace JetBrains.ProjectModel.Features.SolutionBuilders
{
  public enum BuildRunState
  {
    NOT_STARTED,
    RUNNING,
    FINISHED
  }
}
