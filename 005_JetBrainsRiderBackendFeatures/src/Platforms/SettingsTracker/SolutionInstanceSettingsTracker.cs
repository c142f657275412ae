/*
 * Shell-wide holder for a single current solution instance. Loading a solution sets it and
 * terminating clears it, and both steps fire HasChanged. A later load replaces an earlier solution
 * without clearing it first.
 */
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.DataFlow;
using JetBrains.ProjectModel;

namespace JetBrains.Rider.Backend.Features.Platforms.SettingsTracker
{
  [ShellComponent]
  public class SolutionInstanceSettingsTracker
  {
    public readonly ISimpleSignal HasChanged = new SimpleSignal("SolutionSettingsTrackerManager::HasChanged");

    [CanBeNull]
    public ISolution Solution { get; private set; }

    public void WhenSolutionInstanceSettingsLoaded([NotNull] ISolution solution)
    {
      Solution = solution;
      HasChanged.Fire();
    }

    public void WhenSolutionInstanceTerminated()
    {
      Solution = null;
      HasChanged.Fire();
    }
  }
}
