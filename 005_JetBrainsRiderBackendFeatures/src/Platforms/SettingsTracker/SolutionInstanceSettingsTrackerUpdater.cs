/*
 * Registers its solution with the shell-wide SolutionInstanceSettingsTracker on construction,
 * which fires HasChanged for the settings trackers. It clears that solution again through an
 * action added to the solution instance lifetime.
 */
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Settings.Storages;

namespace JetBrains.Rider.Backend.Features.Platforms.SettingsTracker
{
  [SolutionInstanceComponent]
  public class SolutionInstanceSettingsTrackerUpdater
  {
    public SolutionInstanceSettingsTrackerUpdater(Lifetime lifetime, ISolution solution,
      SolutionInstanceSettingsTracker solutionInstanceSettingsTracker,
      SolutionSettingsReadyForSolutionInstanceComponent
        solutionSettingsReadyForSolutionInstanceComponent)
    {
      solutionInstanceSettingsTracker.WhenSolutionInstanceSettingsLoaded(solution);
      lifetime.AddAction(solutionInstanceSettingsTracker.WhenSolutionInstanceTerminated);
    }
  }
}
