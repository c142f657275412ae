// Stand-in for the vendor platform's ISolutionBuilder: builds the projects of the solution.
using System.Collections.Generic;
using JetBrains.DataFlow;

namespace JetBrains.ProjectModel.Features.SolutionBuilders
{
  public interface ISolutionBuilder
  {
    /// <summary>Whether builds can start.</summary>
    IProperty<bool> IsReady { get; }
    /// <summary>The request that runs now, or the last one.</summary>
    IProperty<SolutionBuilderRequest> RunningRequest { get; }

    /// <summary>A request of the target for the projects (all projects of the solution when none are given), with its advanced settings if given.</summary>
    SolutionBuilderRequest CreateBuildRequest(IBuildSessionTarget target, IReadOnlyCollection<IProject> projects,
      SolutionBuilderRequestSilentMode silentMode = SolutionBuilderRequestSilentMode.None, SolutionBuilderRequestAdvancedSettings extraSettings = null);
    void ExecuteBuildRequest(SolutionBuilderRequest request);
    /// <summary>The running request, else a new build of the whole solution, started.</summary>
    SolutionBuilderRequest GetOrCreateBuildRequest();
    /// <summary>Starts the build and hands the started request to the callback.</summary>
    void StartBuildAndGetResult(SolutionBuilderRequest request, System.Action<SolutionBuilderRequest> started);
  }
}
