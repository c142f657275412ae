/*
 * Turns property-update requests into project reloads on the solution host. The void overloads
 * must run on the dispatcher thread and start the reload without waiting for it. The Task overload
 * skips that check and lets the caller await the reload. In every overload, projects without a
 * mark are skipped.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Application.Components;
using JetBrains.Application.Threading;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.ProjectModel.Interop
{
  [SolutionComponent]
  public class RiderProjectPropertiesUpdater : IProjectPropertiesUpdater
  {
    [NotNull]
    private readonly IShellLocks myLocks;
    [NotNull]
    private readonly ISolutionHost mySolutionHost;

    public RiderProjectPropertiesUpdater([NotNull] ISolution solution, [NotNull] IShellLocks locks)
    {
      myLocks = locks;
      // The solution host is looked up once from the projects-host container and reused for every
      // request.
      mySolutionHost = solution.ProjectsHostContainer().GetComponent<ISolutionHost>();
    }

    public void RequestProjectPropertiesUpdate(IProject project)
    {
      myLocks.Dispatcher.AssertAccess();

      var mark = project.GetProjectMark();
      if (mark == null)
        return;
      // The reload task is not awaited, so the call returns before the project is reloaded.
      mySolutionHost.ReloadProjectAsync(mark);
    }

    /// <summary>The same, finished once the project is reloaded or the lifetime ends.</summary>
    public Task RequestProjectPropertiesUpdate(IProject project, Lifetime lifetime)
    {
      var mark = project.GetProjectMark();
      // Cancelling the lifetime's token ends the wait on the reload task.
      return mark == null ? Task.CompletedTask : mySolutionHost.ReloadProjectAsync(mark).WaitAsync(lifetime.ToCancellationToken());
    }

    public void RequestProjectPropertiesUpdate(IEnumerable<IProject> projects)
    {
      myLocks.Dispatcher.AssertAccess();

      var marks = new LocalList<IProjectMark>();
      foreach (var project in projects)
      {
        var mark = project.GetProjectMark();
        if (mark != null)
          marks.Add(mark);
      }

      // All collected marks go to the host in a single batch call, even when the list is empty.
      mySolutionHost.ReloadProjectsAsync(marks.ReadOnlyList());
    }
  }
}
