/*
 * Watches the Xcode path setting for the solution's lifetime. When the path changes from one value
 * to a different one, it reloads every Xamarin macios project in the solution through the solution
 * host.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost;
using JetBrains.Rider.Backend.Features.ProjectModel.Xamarin;
using JetBrains.Rider.Backend.Features.Settings.Xamarin;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Xamarin.XCode
{
  [SolutionComponent]
  public class XCodeSolutionReloader
  {
    public XCodeSolutionReloader(Lifetime lifetime, ILogger logger, ISolution solution, XamarinSettingsProvider provider)
    {
      provider.XcodePath.Change.Advise(lifetime, arg =>
      {
        // Skips the initial value (no old value) and any change that lands on the same path, so
        // only a real switch triggers a reload.
        if (!arg.HasOld || !arg.HasNew || Equals(arg.Old, arg.New))
          return;

        logger.Info($"Xcode path was changed. Old path: {arg.Old}. New path: {arg.New}. Checking solution...");
        // Hands the scan to the solution's lock scheduler, with the same lifetime, rather than
        // running it inside the change callback.
        solution.Locks.ExecuteOrQueue(lifetime, "Reload macios projects after xcode path was changed", () =>
        {
          var projectsToLoad = new List<IProjectMark>();
          // Projects are collected under a read lock, and the reload starts only after that lock
          // is released.
          using (solution.Locks.UsingReadLock())
          {
            foreach (var project in solution.GetAllProjects())
            {
              if (project.IsXamarinMacios())
                projectsToLoad.Add(project.GetProjectMark());
            }
          }

          if (projectsToLoad.Any())
          {
            logger.Info($"Reload {projectsToLoad.Select(x=>x.Name).AggregateString(", ")} because xcode path was changed");
            // The returned task is not awaited, and nothing is reloaded when no macios project is
            // found.
            solution.ProjectsHostContainer().GetComponent<ISolutionHost>().ReloadProjectsAsync(projectsToLoad, null);
          }
        });
      });
    }
  }
}
