// Stand-in for the vendor platform's SolutionExplorerNavigationProviderBase: navigation from a
// project-model item to the IDE's project view.
using JetBrains.MelbeTra.Feature.Services.Navigation;
using JetBrains.ProjectModel;
using System.Collections.Generic;

namespace JetBrains.MelbeTra.Features.Navigation.Core.Navigation
{
  /// <summary>
  /// One subclass-made navigation point for a project item; none for any other element.
  /// </summary>
  public abstract class SolutionExplorerNavigationProviderBase : INavigationProvider<IProjectModelElement>
  {
    public virtual bool IsApplicable(IProjectModelElement projectModelElement) => projectModelElement is IProjectItem;

    public virtual IEnumerable<INavigationPoint> CreateNavigationPoints(IProjectModelElement projectModelElement) =>
      projectModelElement is IProjectItem item ? new[] { CreateNavigationPoint(item) } : new INavigationPoint[0];

    protected abstract INavigationPoint CreateNavigationPoint(IProjectItem projectItem);
  }
}
