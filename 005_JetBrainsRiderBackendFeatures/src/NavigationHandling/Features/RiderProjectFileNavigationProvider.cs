/*
 * Extends the project-file-to-explorer navigation provider so the solution node itself also yields
 * a navigation point. All other elements keep the base behavior.
 */
using System.Collections.Generic;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.Navigation;
using JetBrains.MelbeTra.Feature.Services.Navigation.ContextNavigation;
using JetBrains.MelbeTra.Features.Navigation.Core.ContextNavigation.SearchResults;
using JetBrains.MelbeTra.Features.Navigation.Core.Navigation;
using JetBrains.MelbeTra.Psi;

namespace JetBrains.Rider.Backend.Features.NavigationHandling.Features
{
  // See [ProjectFileElementNavigationProvider]
  // This allows us to have a navigation for the root solution
  [SolutionFeaturePart]
  public class RiderProjectFileNavigationProvider : ProjectFileToSolutionExplorerProvider
  {
    private readonly ISolution mySolution;

    public RiderProjectFileNavigationProvider(ISolution solution)
    {
      mySolution = solution;
    }

    public override bool IsApplicable(IProjectModelElement projectModelElement)
    {
      // The base rules still decide for ordinary project elements, and any ISolution is accepted
      // on top of them.
      return base.IsApplicable(projectModelElement) || projectModelElement is ISolution;
    }

    public override IEnumerable<INavigationPoint> CreateNavigationPoints(IProjectModelElement projectModelElement)
    {
      if (projectModelElement is ISolution)
      {
        // The point wraps the solution injected into this part, not the element argument, and is
        // the only point returned for a solution.
        return new INavigationPoint[] { new RiderSolutionExplorerRootNavigationPoint(mySolution) };
      }

      return base.CreateNavigationPoints(projectModelElement);
    }
  }
}
