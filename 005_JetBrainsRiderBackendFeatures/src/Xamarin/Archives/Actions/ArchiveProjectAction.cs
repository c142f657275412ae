/*
 * Menu action that archives the selected project for publishing. It is visible only when a project
 * is selected and at least one archiver applies to it. On execution it checks the project
 * configuration synchronously, then archives asynchronously under the solution-close lifetime. A
 * failed archive shows a localized error chosen by the ArchiveResult value, and a successful one
 * opens the archives list dialog with this project's archive info.
 */
using System;
using System.Linq;
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.IDE.UI;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.DataContext;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Rider.Backend.Features.Xamarin.Archives.Pages;
using JetBrains.Rider.Backend.Features.Xamarin.XamarinDialogUi;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model.UIAutomation;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Xamarin.Archives.Actions
{
  [Action("Xamarin.ArchiveProject", typeof(Strings), nameof(Strings.ArchiveForPublishActionText))]
  public class ArchiveProjectAction : ArchiveActionBase
  {
    protected override bool CanBeUpdated(ISolution solution, IProject project)
    {
      if (project == null) return false;
      return GetArchivers(solution, project).Any();
    }

    protected override void ExecuteFor(ISolution solution, IProject project)
    {
      // When SingleItem gives null, or no project is selected, the action silently does nothing.
      var archiver = GetArchivers(solution, project).SingleItem();
      if (archiver == null || project == null) return;

      // A failed check blocks archiving; an error is shown only when the check gives a
      // message.
      if (!archiver.CheckProjectConfiguration(project, out var message))
      {
        if (message != null) MessageBox.ShowError(message, Strings.AppsCannotBeArchivedWithThisProject_Caption);
        return;
      }

      // The archive task and the dialog it opens are both bound to UntilSolutionCloseLifetime, so
      // closing the solution ends them.
      ShellLifetimes.StartMainReadAsync(
        solution.GetSolutionLifetimes().UntilSolutionCloseLifetime,
        async () =>
        {
          var result = await archiver.TryArchiveAsync(project);
          if (result != ArchiveResult.Success)
          {
            // Success never reaches this switch because of the check above; its arm only makes the
            // pattern exhaustive.
            var failureReason = result switch
            {
              ArchiveResult.BuildFailed => Strings.ArchiveForPublishIsFailed_BuildFailed_Text,
              ArchiveResult.BuildAndArchiveFailed => Strings.ArchiveForPublishIsFailed_BuildAndArchiveFailed_Text,
              ArchiveResult.SignFailed => Strings.ArchiveForPublishIsFailed_SignFailed_Text,
              ArchiveResult.AuthorizeForArchiveDirectoryFailed => Strings.ArchiveForPublishIsFailed_AuthorizeForArchiveDirectoryFailed_Text,
              ArchiveResult.Success => throw new InvalidOperationException()
            };

            MessageBox.ShowError(failureReason, Strings.AppsCannotBeArchivedWithThisProject_Caption);
            return;
          }

          // Passes the project's archive info, whereas ViewArchivesAction passes null.
          var page = ArchivesListPage.CreateFor(project.GetSolution(), archiver.GetInfoFor(project));
          solution.GetComponent<IDialogHost>().Show(
            dialogLifetime =>
              XamarinDialogTools.CreateXamarinDialog(dialogLifetime, page, Strings.ArchiveForPublishActionText, "ArchivingViewModel", 800, 600),
            solution.GetSolutionLifetimes().UntilSolutionCloseLifetime);
        });
    }
  }
}
