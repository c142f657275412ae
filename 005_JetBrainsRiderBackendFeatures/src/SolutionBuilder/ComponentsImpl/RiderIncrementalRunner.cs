/*
 * Keeps the incremental runner's availability in step with the solution's build tool. The flag is
 * set true only when the tool's executable name contains "msbuild", ignoring case. The constructor
 * subscribes to toolset changes for the component's lifetime and then evaluates once directly, so
 * the flag is right before any change fires. The runner also reports that it must wait until the
 * solution is loaded.
 */
using JetBrains.Annotations;
using JetBrains.Application.Threading;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Features.SolutionBuilders.Prototype;
using JetBrains.ProjectModel.Features.SolutionBuilders.Prototype.Services.Execution;
using JetBrains.ProjectModel.SolutionsManagement;
using JetBrains.MelbeTra.Features.SolBuilderDuo.Services;
using JetBrains.MelbeTra.Features.SolBuilderDuo.Services.ChangingTracking.Inputs;
using JetBrains.Util;
using JetBrains.Util.Extension;

namespace JetBrains.Rider.Backend.Features.SolutionBuilder.ComponentsImpl
{
  [SolutionComponent]
  public class RiderIncrementalRunner : IncrementalRunner
  {
    private readonly ILogger myLogger;

    public RiderIncrementalRunner(Lifetime lifetime, ILogger logger, ISolutionToolset solutionToolset,
      SolutionBuilderControllerPrototype solutionBuilderControllerPrototype, IncrementalRunnerApplicabilityChecker checker,
      IBuildRunWrapper buildRunWrapper, IMelbeTraBuildSettingsManager enabledSettingManager,
      IProjectConsistentConfigKeeper projectConsistentConfigKeeper, [NotNull] ISolutionBuilderFileAnalyzer solutionBuilderFileAnalyzer, IThreading threading)
      : base(lifetime, logger,
        solutionBuilderControllerPrototype, checker, buildRunWrapper,
        enabledSettingManager, projectConsistentConfigKeeper, solutionBuilderFileAnalyzer, threading)
    {
      myLogger = logger;
      solutionToolset.Changed.Advise(lifetime, () => UpdateBuildTool(solutionToolset));
      UpdateBuildTool(solutionToolset);
    }

    protected override bool ShouldWaitUntilSolutionLoaded { get { return true; } }

    private void UpdateBuildTool(ISolutionToolset solutionToolset)
    {
      var buildTool = solutionToolset.GetBuildTool();
      // A missing build tool counts as not MSBuild. For example, an executable named MSBuild.exe
      // matches, while one named dotnet does not.
      var isMsBuild = buildTool != null && buildTool.ExePath.Name.Contains("msbuild", System.StringComparison.CurrentCultureIgnoreCase);
      myLogger.Verbose("Update IsAvailableMixin: isMsBuild={0}", isMsBuild);
      IsAvailableMixin.Value = isMsBuild;
    }
  }
}
