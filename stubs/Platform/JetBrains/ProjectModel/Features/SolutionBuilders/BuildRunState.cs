// Stand-in for the vendor platform's BuildRunState: where a build request is in its run.
namespace JetBrains.ProjectModel.Features.SolutionBuilders
{
  public enum BuildRunState
  {
    NOT_STARTED,
    RUNNING,
    FINISHED,
    /// <summary>The run has ended, as the IDE's builder names it.</summary>
    Finished = FINISHED
  }
}
