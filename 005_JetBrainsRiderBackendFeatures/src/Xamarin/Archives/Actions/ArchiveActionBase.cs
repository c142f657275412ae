/*
 * Base for the archive menu actions. It takes the solution and the optional project from the
 * action data context and passes them to subclass hooks. Update hides the action when there is no
 * solution or when CanBeUpdated declines, and Execute does nothing without a solution.
 * GetArchivers is the shared helper that picks the IProjectArchiver components applying to the
 * given project, or to any project in the solution when none is given.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.DataContext;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.Actions;
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.DataContext;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Xamarin.Archives.Actions
{
  public abstract class ArchiveActionBase : IExecutableAction
  {
    protected abstract bool CanBeUpdated([NotNull] ISolution solution, [CanBeNull] IProject project);
    protected abstract void ExecuteFor([NotNull] ISolution solution, [CanBeNull] IProject project);

    public void Execute(IDataContext context, DelegateExecute nextExecute)
    {
      var solution = context.GetData(ProjectModelDataConstants.SOLUTION);
      if (solution == null) return;

      var project = context.GetData(ProjectModelDataConstants.PROJECT);

      ExecuteFor(solution, project);
    }

    public bool Update(IDataContext context, ActionPresentation presentation, DelegateUpdate nextUpdate)
    {
      var solution = context.GetData(ProjectModelDataConstants.SOLUTION);
      var project = context.GetData(ProjectModelDataConstants.PROJECT);

      if (solution == null || !CanBeUpdated(solution, project))
      {
        presentation.Visible = false;
        return false;
      }

      presentation.Visible = true;
      return true;
    }

    [NotNull]
    protected static IEnumerable<IProjectArchiver> GetArchivers([NotNull] ISolution solution, [CanBeNull] IProject project)
    {
      var allArchivers = solution.GetComponents<IProjectArchiver>();

      // Projects are read and IsApplicable is evaluated under the solution read lock. ToArray
      // forces that evaluation before the lock is released at method exit, and Distinct keeps an
      // archiver that matches three projects only once.
      using var readLock = solution.Locks.UsingReadLock();
      var projects = project == null ? solution.GetAllProjects() : new[] {project};
      var applicableArchivers =
        from archiver in allArchivers
        from p in projects
        where archiver.IsApplicable(p)
        select archiver;
      return applicableArchivers.Distinct().ToArray();
    }
  }
}
