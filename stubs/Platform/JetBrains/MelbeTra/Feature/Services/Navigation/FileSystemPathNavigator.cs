// Stand-in for the vendor platform's FileSystemPathNavigator: navigates to a file by its path, through
// the solution's navigation manager.
using JetBrains.Application.UI.PopupLayout;
using JetBrains.IDE;
using JetBrains.MelbeTra.Features.Navigation.Navigation.GoTo.FileSystem;
using JetBrains.ProjectModel;
using JetBrains.Util;
using System.Threading.Tasks;

namespace JetBrains.MelbeTra.Feature.Services.Navigation
{
  [SolutionComponent]
  public class FileSystemPathNavigator
  {
    private readonly ISolution mySolution;

    public FileSystemPathNavigator(ISolution solution) { mySolution = solution; }

    public Task<bool> NavigateToFile(VirtualFileSystemPath path, bool activate = true, NavigateAction navigateAction = NavigateAction.NavigateIfNotOpened)
    {
      if (navigateAction == NavigateAction.NavigateIfNotOpened && mySolution.GetComponent<IEditorManager>().IsOpenedInTextControl(new JetBrains.ProjectModel.Impl.ProjectFileImpl(mySolution, path)))
        return Task.FromResult(true);
      return Task.FromResult(NavigationManager.GetInstance(mySolution).Navigate(new FileSystemPathNavigationPoint(mySolution, path), NavigationOptions.FromWindowContext(new PopupWindowContextSource(), path.Name, activate)));
    }
  }
}
