using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Features.SolutionBuilders;

namespace JetBrains.Rider.Backend.Features.SolutionBuilder;

/// <summary>
/// The solution's source generator outputs are stale once a build of their projects has finished:
/// this tells each such build to the components that keep generated sources.
/// </summary>
[SolutionComponent]
public class SourceGeneratorsInvalidationSupport : ISourceGeneratorsInvalidationSupport
{
  /// <summary>Fires with each finished build request, whose projects' generated sources are to be read again.</summary>
  public ISignal<SolutionBuilderRequest> Invalidated { get; } = new Signal<SolutionBuilderRequest>();

  public void HandleBuildRequest(SolutionBuilderRequest builderRequest)
  {
    builderRequest.State.Change.Advise_HasNew(builderRequest.Lifetime, state =>
    {
      if (state.New == BuildRunState.FINISHED)
        Invalidated.Fire(builderRequest);
    });
  }
}
