/*
 * Describes one project item as a navigation point: it keeps a pointer to re-resolve the item
 * later, and fixes the icon and name when it is built. Navigate does nothing and reports true.
 */
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Application.I18n;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.Navigation;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.UI.Icons;
using JetBrains.UI.RichText;

namespace JetBrains.Rider.Backend.Features.NavigationHandling.Features
{
  public class RiderSolutionExplorerNavigationPoint : INavigationPoint
  {
    private readonly ISolution mySolution;
    private readonly IProjectModelElementPointer myProjectItemPointer;
    private readonly IconId myIcon;
    private readonly string myName;

    public RiderSolutionExplorerNavigationPoint(ISolution solution, IProjectItem item)
    {
      mySolution = solution;
      // A pointer is kept instead of the item, so the ProjectItem getter can re-resolve it against
      // the solution later.
      myProjectItemPointer = item.CreatePointer();
      // The icon and the name are read once here, so a later rename or icon change does not show
      // in this point's presentation.
      myIcon = Shell.Instance.GetComponent<ProjectModelElementPresentationService>().GetIcon(item);
      myName = item.Name;
    }

    [CanBeNull]
    public IProjectItem ProjectItem => myProjectItemPointer.GetValidProjectElement(mySolution) as IProjectItem;

    public Task<bool> Navigate(NavigationOptions options)
    {
      // Completes at once with true without doing any navigation.
      return Task.FromResult(true);
    }

    public IconId GetPresentationImage()
    {
      return myIcon;
    }

    public RichText GetPresentationText()
    {
      return myName.NON_LOCALIZABLE();
    }

    public RichText GetSecondaryPresentationText()
    {
      return RichText.Empty.NON_LOCALIZABLE();
    }
  }
}
