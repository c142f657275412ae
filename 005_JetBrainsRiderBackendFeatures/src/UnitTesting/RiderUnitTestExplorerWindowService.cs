/*
 * Solution component that creates the explorer descriptor during solution loading and forwards
 * OpenInExplorer requests to it. Explorer stays null until the scheduled load task has run, so
 * earlier OpenInExplorer calls do nothing. The constructor also binds the protocol's
 * WaitForDiscovering call to the exploration process, so the frontend can wait until exploration
 * finishes.
 */
using JetBrains.Annotations;
using JetBrains.Application.Parts;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.PopupLayout;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Tasks;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Backend.Platform.Icons;
using JetBrains.Rider.Model;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.MelbeTra.UnitTestFramework;
using JetBrains.MelbeTra.UnitTestFramework.Elements;
using JetBrains.MelbeTra.UnitTestFramework.Exploration;
using JetBrains.MelbeTra.UnitTestFramework.Exploration.Artifacts;
using JetBrains.MelbeTra.UnitTestFramework.Initialization;
using JetBrains.MelbeTra.UnitTestFramework.Persistence;
using JetBrains.MelbeTra.UnitTestFramework.Persistence.LevelDb.Caches;
using JetBrains.MelbeTra.UnitTestFramework.Settings;
using JetBrains.MelbeTra.UnitTestFramework.UI.Explorer;
using JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels;
using JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels.TreeModel.Nodes;
using JetBrains.Util.Concurrency;
using JetBrains.Util.dataStructures.TypedIntrinsics;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.UnitTesting
{
  [SolutionComponent(InstantiationEx.LegacyDefault)]
  internal class RiderUnitTestExplorerWindowService : IUnitTestExplorerWindowService
  {
    /// <summary>
    /// Null until the solution load task below has created the descriptor.
    /// </summary>
    [CanBeNull]
    public RiderUnitTestExplorerDescriptor Explorer { get; private set; }

    public RiderUnitTestExplorerWindowService(
      Lifetime lifetime, [NotNull] ISolution solution,
      [NotNull] ISolutionLoadTasksScheduler solutionLoadScheduler)
    {
      // Construction is deferred to a load task of kind AvailableForProvideService; the
      // dependencies are resolved from the solution only when the task runs.
      solutionLoadScheduler.EnqueueTask(new SolutionLoadTask(
        "RiderUnitTestExplorerWindowService.InitializeExplorer",
        SolutionLoadTaskKinds.AvailableForProvideService, () =>
        {
          // The descriptor is built while holding the unit-testing read lock.
          using (UT.ReadLock())
          {
            Explorer = new RiderUnitTestExplorerDescriptor(
              lifetime,
              Logger.GetLogger<RiderUnitTestExplorerDescriptor>(),
              solution.GetComponent<IShellLocks>(),
              solution,
              solution.GetComponent<IconHost>(),
              solution.GetComponent<SolutionModel>(),
              solution.GetComponent<IUnitTestingSettings>(),
              solution.GetComponent<IUnitTestElementStore>(),
              solution.GetComponent<IUnitTestElementRepository>(),
              solution.GetComponent<IUnitTestViewModelFactory>(),
              solution.GetComponent<IMainWindowPopupWindowContext>(),
              solution.GetComponent<RiderUnitTestBuildWatcher>(),
              solution.GetComponent<IUnitTestExplorationFacade>(),
              solution.GetComponent<IByTargetFrameworkCache>(),
              solution.GetComponent<IUnitTestingInitializationAwaiter>());
          }
        }));

      // Each WaitForDiscovering call resolves the exploration process and returns its wait, bound
      // to the call's lifetime, as an rd task.
      solution.GetProtocolSolution().GetRdUnitTestHost().WaitForDiscovering
        .Set((lt, _) => solution.GetComponent<IUnitTestArtifactExplorationProcess>().WaitForExplorationToFinish(lt).ToRdTask());
    }

    public void OpenInExplorer(Int32<IUnitTestElement> elementId)
    {
      // Null-conditional, so calls made before the load task has run are ignored.
      Explorer?.OpenInExplorer(elementId);
    }
  }
}
