// Stand-in for the vendor platform's ProjectFileToSolutionExplorerProvider: navigation from a file of
// the solution to the IDE's project view, through the solution's project-view navigation providers.
using JetBrains.MelbeTra.Features.Navigation.Core.Navigation;
using JetBrains.ProjectModel;
using System.Collections.Generic;
using System.Linq;

namespace JetBrains.MelbeTra.Feature.Services.Navigation.ContextNavigation
{
  public class ProjectFileToSolutionExplorerProvider : INavigationProvider<IProjectModelElement>
  {
    public virtual bool IsApplicable(IProjectModelElement projectModelElement) => projectModelElement is IProjectFile;

    public virtual IEnumerable<INavigationPoint> CreateNavigationPoints(IProjectModelElement projectModelElement) =>
      projectModelElement.GetSolution().GetComponents(typeof(SolutionExplorerNavigationProviderBase)).Cast<SolutionExplorerNavigationProviderBase>()
        .Where(provider => provider.IsApplicable(projectModelElement)).SelectMany(provider => provider.CreateNavigationPoints(projectModelElement)).ToList();
  }
}
