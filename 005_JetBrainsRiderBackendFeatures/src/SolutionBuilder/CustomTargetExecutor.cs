/*
 * Runs a named custom target through the solution builder. It first creates a build request for
 * the target and then hands that request straight back to the builder to execute.
 */
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Features.SolutionBuilders;

namespace JetBrains.Rider.Backend.Features.SolutionBuilder
{
  [SolutionComponent]
  public class CustomTargetExecutor
  {
    private readonly ISolutionBuilder mySolutionBuilder;

    public CustomTargetExecutor(ISolutionBuilder solutionBuilder)
    {
      mySolutionBuilder = solutionBuilder;
    }

    public void ExecuteTarget(string target)
    {
      // A null target becomes an empty name. The second argument is passed as null, and silent
      // mode is None.
      var buildRequest = mySolutionBuilder.CreateBuildRequest(new CustomTarget(target ?? ""), null, SolutionBuilderRequestSilentMode.None);

      mySolutionBuilder.ExecuteBuildRequest(buildRequest);
    }
  }
}
