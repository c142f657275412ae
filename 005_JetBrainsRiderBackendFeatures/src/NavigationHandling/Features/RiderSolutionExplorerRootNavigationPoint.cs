/*
 * Navigation point that stands for the solution root. It holds only the solution, shows no icon
 * and uses a fixed resource string as its text. Navigate does nothing and reports true.
 */
using System.Threading.Tasks;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.Navigation;
using JetBrains.Rider.Backend.Resources;
using JetBrains.UI.Icons;
using JetBrains.UI.RichText;

namespace JetBrains.Rider.Backend.Features.NavigationHandling.Features
{
  public class RiderSolutionExplorerRootNavigationPoint : INavigationPoint
  {
    public readonly ISolution Solution;

    public RiderSolutionExplorerRootNavigationPoint(ISolution solution)
    {
      Solution = solution;
    }

    public Task<bool> Navigate(NavigationOptions options)
    {
      return Task.FromResult(true);
    }

    public IconId GetPresentationImage()
    {
      // No icon is supplied for the root entry.
      return null;
    }

    public RichText GetPresentationText()
    {
      // Uses the Strings resource, unlike the item point, which marks its raw name as
      // non-localizable.
      return new RichText(Strings.Solution_Text);
    }

    public RichText GetSecondaryPresentationText()
    {
      return RichText.Empty.NON_LOCALIZABLE();
    }
  }
}
