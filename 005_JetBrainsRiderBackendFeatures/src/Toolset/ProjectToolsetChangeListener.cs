using JetBrains.Application.changes;
using JetBrains.Application.FileSystemTracker;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost.Impl;
using JetBrains.ProjectModel.Tasks;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Toolset
{
  [SolutionInstanceComponent]
  public class ProjectToolsetChangeListener
  {
    public ProjectToolsetChangeListener(Lifetime lifetime, ISolution solution, ILogger logger, ChangeManager changeManager,
      ISolutionToolset solutionToolset, IFileSystemTracker fileSystemTracker, SolutionFileLocationLive solutionFileLocationLive, ISolutionLoadTasksScheduler scheduler)
    {
      // Subscribes only once solution loading is done, so project changes made while loading do
      // not trigger a refresh each.
      scheduler.EnqueueTask(new SolutionLoadTask("Prepare toolset change listener", SolutionLoadTaskKinds.Done, () =>
      {
        changeManager.Changed2.Advise(lifetime, args =>
        {
          var projectModelChange = args.ChangeMap.GetChange<ProjectModelChange>(solution);
          if (projectModelChange == null || !HasToolsetChange(projectModelChange)) return;

          // A rename surfaces as project changes but leaves the toolset as it was, so no refresh
          // is done while one is in progress.
          if (solution.ProjectsHostContainer().GetComponent<SolutionHost>().ModificationEvents.Renaming.Value)
            return;

          logger.Verbose("Refresh toolset: project model was changed");
          solutionToolset.Refresh();
        });
      }));

      // Re-subscribes whenever the solution directory changes; the value lifetime drops the watch
      // on the old global.json.
      solutionFileLocationLive.SolutionDirectory.ForEachValue(lifetime, (valueLifetime, solutionDirectory) =>
      {
        // A missing or relative directory cannot be watched, so no global.json tracking is set up
        // for it.
        if (solutionDirectory.IsNullOrEmpty() || !solutionDirectory.IsAbsolute) return;

        // Per-solution toolset cache - cache needs to be refreshed whenever global.json file changed
        var globalJson = solutionDirectory.Combine("global.json");
        fileSystemTracker.AdviseFileChanges(valueLifetime, globalJson, _ =>
        {
          logger.Verbose("Refresh toolset: global.json file was changed");
          solutionToolset.Refresh();
        });
      });
    }

    /// <summary>
    /// A toolset change can affect the editor highlighting, unit test mode or anything else with the PSI,
    /// e.g. setting a low level framework version or making changes to the internal Unity version.
    /// </summary>    
    private static bool HasToolsetChange(ProjectModelChange change)
    {
      // Check for adding/removing projects
      if (change.ProjectModelElement is IProject)
      {
        // Only a target framework change, an added project or a removed project counts; other
        // project edits do not reach child changes.
        return change.IsTargetFrameworkChanged || change.IsAdded || change.IsRemoved;
      }

      // Non-project elements are searched recursively, so a qualifying project change anywhere
      // below them is found.
      foreach (var childChange in change.GetChildren())
      {
        if (HasToolsetChange(childChange))
          return true;
      }

      return false;
    }
  }
}
