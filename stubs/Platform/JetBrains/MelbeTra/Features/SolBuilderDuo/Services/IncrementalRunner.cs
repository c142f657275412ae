// Stand-in for the vendor platform's IncrementalRunner: the platform's incremental build engine, which
// builds only the projects whose inputs changed; it is not rebuilt here (the stand-in solution
// builder hands every build to the SDK's MSBuild, itself incremental). It keeps whether the product
// offers it.
using JetBrains.Application.Threading;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Features.SolBuilderDuo.Services.ChangingTracking.Inputs;
using JetBrains.ProjectModel.Features.SolutionBuilders.Prototype;
using JetBrains.ProjectModel.Features.SolutionBuilders.Prototype.Services.Execution;
using JetBrains.ProjectModel.SolutionsManagement;
using JetBrains.Util;

namespace JetBrains.MelbeTra.Features.SolBuilderDuo.Services
{
  public abstract class IncrementalRunner
  {
    protected IncrementalRunner(Lifetime lifetime, ILogger logger, SolutionBuilderControllerPrototype solutionBuilderControllerPrototype,
      IncrementalRunnerApplicabilityChecker checker, IBuildRunWrapper buildRunWrapper, IMelbeTraBuildSettingsManager enabledSettingManager,
      IProjectConsistentConfigKeeper projectConsistentConfigKeeper, ISolutionBuilderFileAnalyzer solutionBuilderFileAnalyzer, IThreading threading)
    {
    }

    /// <summary>Whether the product offers the incremental build.</summary>
    public IProperty<bool> IsAvailableMixin { get; } = new Property<bool>("IncrementalRunner.IsAvailable", false);

    protected virtual bool ShouldWaitUntilSolutionLoaded => false;
  }
}
