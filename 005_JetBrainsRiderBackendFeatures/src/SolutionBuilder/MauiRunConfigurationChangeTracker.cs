/*
 * Turns changes of the current MAUI run configuration into dirty-project signals for the solution
 * builder. Once solution load tasks finish, it subscribes to the protocol model's current run
 * configuration for the component's lifetime. Each new configuration marks its project dirty. When
 * the project file path differs from the previous one, the previous project is marked dirty too.
 * The last seen configuration is kept under a lock, so overlapping notifications compare against a
 * consistent value.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Application.Parts;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Tasks.Listeners;
using JetBrains.Rider.Model;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.MelbeTra.Features.SolBuilderDuo.Services.ChangingTracking;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.SolutionBuilder;

[SolutionInstanceComponent(Instantiation.ContainerAsyncAnyThreadSafe)]
internal sealed class MauiRunConfigurationChangeTracker : ISolutionLoadTasksDoneListener2, IProjectDirtyStateTracker
{
  private readonly Lifetime myLifetime;
  private readonly ISolution mySolution;
  private readonly ILogger myLogger;
  private readonly object myLock = new();
  [CanBeNull]private RdRunConfiguration myCurrentRunConfiguration;

  public MauiRunConfigurationChangeTracker(Lifetime lifetime, ISolution solution, ILogger logger)
  {
    myLifetime = lifetime;
    mySolution = solution;
    myLogger = logger;
  }

  public ISignal<ProjectWithComment> DirtyProject { get; } = new Signal<ProjectWithComment>(
    "MauiRunConfigurationChangeTracker::DirtyProject");

  IEnumerable<SolutionLoadTasksListenerExecutionStep> ISolutionLoadTasksDoneListener2.OnSolutionLoadDone(OuterLifetime loadLifetime)
  {
    // The subscription below is made only after this step resumes.
    yield return SolutionLoadTasksListenerExecutionStep.YieldToMainThreadGuarded;
    
    var xamarinFeaturesModel = mySolution.GetProtocolSolution().GetXamarinFeaturesModel();
    xamarinFeaturesModel.CurrentRunConfiguration.Advise(myLifetime, newRunConfiguration =>
    {
      lock (myLock)
      {
        // Example: switching from project A to B marks A and B dirty, while a new configuration
        // for A again marks only A. A null on one side counts as a different path, and SetDirty
        // then ignores the null.
        if (myCurrentRunConfiguration?.ProjectFilePath != newRunConfiguration?.ProjectFilePath)
        {
          SetDirty(myCurrentRunConfiguration);
        }

        SetDirty(newRunConfiguration);
        myCurrentRunConfiguration = newRunConfiguration;
      }
    });
  }

  private void SetDirty([CanBeNull] RdRunConfiguration runConfiguration)
  {
    if (runConfiguration == null) 
      return;

    var projectFilePath = runConfiguration.ProjectFilePath.ParseVirtualPathSafe(InteractionContext.Local);
    // The project lookup runs under the read lock, which is released when the method returns.
    using var _ = ReadLockCookie.Create();
    
    var project = mySolution.FindProjectByProjectFilePath(projectFilePath);
    if (project == null)
    {
      // An unresolved path is only logged, and no signal fires for it.
      myLogger.Warn($"Can't find project with path \"{projectFilePath}\"");
      return;
    }
    
    DirtyProject.Fire(new ProjectWithComment(project, "Run configuration changed"));
  }
}
