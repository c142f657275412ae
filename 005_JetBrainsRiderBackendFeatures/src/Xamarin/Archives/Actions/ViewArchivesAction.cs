/*
 * Menu action that opens the archives browser dialog. It is shown when any archiver applies to the
 * selected project, or to any project in the solution when none is selected. Executing it ignores
 * the project and opens an 800 by 600 list page, passing null instead of project-specific archive
 * info.
 */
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
  [Action("Xamarin.ViewArchives", typeof(Strings), nameof(Strings.ViewArchivesActionText))]
  public class ViewArchivesAction : ArchiveActionBase
  {
    protected override bool CanBeUpdated(ISolution solution, IProject project)
    {
      return GetArchivers(solution, project).Any();
    }

    protected override void ExecuteFor(ISolution solution, IProject project)
    {
      solution.GetComponent<IDialogHost>().Show(
        dialogLifetime =>
          XamarinDialogTools.CreateXamarinDialog(dialogLifetime, ArchivesListPage.CreateFor(solution, null), Strings.ArchivesBrowser_Caption,
            "ArchivesViewModel", 800, 600),
        solution.GetSolutionLifetimes().UntilSolutionCloseLifetime);
    }
  }
}
