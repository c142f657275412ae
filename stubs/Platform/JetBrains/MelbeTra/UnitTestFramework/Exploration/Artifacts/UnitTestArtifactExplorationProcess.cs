// Stand-in for the vendor platform's exploration of the projects' builds: once the solution has loaded, each project that a test framework supports is explored (built and its tests listed) in the background, and its tests go to the element store.
using System;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.UnitTestFramework.Persistence;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Tasks;
using JetBrains.Util;

namespace JetBrains.MelbeTra.UnitTestFramework.Exploration.Artifacts
{
  [SolutionComponent]
  public class UnitTestArtifactExplorationProcess : IUnitTestArtifactExplorationProcess
  {
    private readonly Lifetime myLifetime;
    private readonly ISolution mySolution;
    private readonly IUnitTestProviderManager myProviders;
    private readonly IUnitTestElementStore myStore;
    private readonly ILogger myLogger;
    private readonly TaskCompletionSource<bool> myLoaded = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
    private Task myExploration;

    public UnitTestArtifactExplorationProcess(Lifetime lifetime, ISolution solution, IUnitTestProviderManager providers,
      IUnitTestElementStore store, ISolutionLoadTasksScheduler scheduler, ILogger logger)
    {
      myLifetime = lifetime;
      mySolution = solution;
      myProviders = providers;
      myStore = store;
      myLogger = logger;
      myExploration = myLoaded.Task.ContinueWith(_ => ExploreAll(), TaskScheduler.Default).Unwrap();
      scheduler.EnqueueTask(new SolutionLoadTask(nameof(UnitTestArtifactExplorationProcess), SolutionLoadTaskKinds.Done, () => myLoaded.TrySetResult(true)));
    }

    public Task WaitForExplorationToFinish(Lifetime lifetime) => myExploration.WaitAsync(lifetime.ToCancellationToken());

    private async Task ExploreAll()
    {
      foreach (var project in mySolution.GetAllProjects())
      {
        var targetFrameworkId = project.GetCurrentTargetFrameworkId();
        var provider = myProviders.GetEnabledProviders().OfType<IDotNetArtifactBasedUnitTestProvider>()
          .FirstOrDefault(p => p.IsSupported(project, targetFrameworkId));
        if (provider == null) continue;
        UT.Events.Exploration.Project.Started.Fire(project);
        try
        {
          myStore.Replace(project, await provider.Explore(project, targetFrameworkId, myLifetime.ToCancellationToken()));
        }
        catch (Exception e) when (!(e is OperationCanceledException))
        {
          myLogger.Warn($"The tests of {project.Name} are not found: {e.Message}");
        }
        finally
        {
          UT.Events.Exploration.Project.Finished.Fire(project);
        }
      }
    }
  }
}
