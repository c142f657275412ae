/*
 * Supplies the hook that SolutionExplorerNavigationProviderBase calls to wrap a project item in a
 * navigation point.
 */
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.Navigation;
using JetBrains.MelbeTra.Features.Navigation.Core.Navigation;
using JetBrains.MelbeTra.Psi;

namespace JetBrains.Rider.Backend.Features.NavigationHandling.Features
{
  [SolutionFeaturePart]
  public class RiderSolutionExplorerNavigationProvider : SolutionExplorerNavigationProviderBase
  {
    protected override INavigationPoint CreateNavigationPoint(IProjectItem projectItem)
    {
      // The solution comes from the item itself, so the point resolves its pointer against that
      // item's own solution.
      return new RiderSolutionExplorerNavigationPoint(projectItem.GetSolution(), projectItem);
    }
  }
}
