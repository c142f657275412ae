using System.Threading.Tasks;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Features.SolutionBuilders;
using JetBrains.Rider.Backend.Features.SolutionBuilder.Extensions;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.SolutionBuilder
{
  /// <summary>
  /// The solution builder's side of the protocol: a build that the IDE asks for runs through the
  /// solution's builder for every project, and the IDE gets the finished build's result; the IDE is
  /// asked to show a build event of a build's events storage.
  /// </summary>
  [SolutionComponent]
  public class SolutionBuilderHost
  {
    private readonly SolutionBuilderModel myModel;

    public SolutionBuilderHost(ISolution solution, ISolutionBuilder solutionBuilder)
    {
      myModel = solution.GetProtocolSolution().GetSolutionBuilderModel();
      myModel.Build.SetAsync((_, args) =>
      {
        var result = new TaskCompletionSource<BuildResultKind>();
        var request = solutionBuilder.CreateBuildRequest(args.Operation.FromRd(), null, SolutionBuilderRequestSilentMode.None);
        request.BuildPurpose = args.GetBuildPurpose();
        request.OnCompleted(finished => result.TrySetResult(finished.GetBuildResultKind()));
        solutionBuilder.ExecuteBuildRequest(request);
        return result.Task;
      });
    }

    public void NavigateToEvent(string eventsStoragePath, long offset) =>
      myModel.NavigateToBuildEvent(new RdBuildEventLocation(eventsStoragePath, offset));
  }
}
