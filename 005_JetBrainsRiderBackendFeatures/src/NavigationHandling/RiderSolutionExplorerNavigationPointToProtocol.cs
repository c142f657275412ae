/*
 * Converts Solution Explorer navigation points into protocol SolutionExplorerNavigation values,
 * each made of a native file path and the tree node id from ProjectModelViewHost. The root point
 * uses the solution file and the solution's node. An item point uses the project item's location
 * and its node.
 */
using System;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.ProjectModel;
using JetBrains.RdBackend.Common.Features.ProjectModel.View;
using JetBrains.MelbeTra.Feature.Services.Navigation;
using JetBrains.Rider.Model;
using JetBrains.Util;
using Model = JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.NavigationHandling
{
  [SolutionComponent]
  internal class RiderSolutionExplorerNavigationPointToProtocol : INavigationPointToProtocol
  {
    private readonly ProjectModelViewHost myProjectModelViewHost;

    public RiderSolutionExplorerNavigationPointToProtocol(ProjectModelViewHost projectModelViewHost)
    {
      myProjectModelViewHost = projectModelViewHost;
    }

    public bool IsApplicable(INavigationPoint p)
    {
      // Exactly these two point types are accepted, and Convert throws for anything else, so
      // callers are expected to check this first.
      return p is Features.RiderSolutionExplorerNavigationPoint 
             || p is Features.RiderSolutionExplorerRootNavigationPoint;
    }

    public Model.Navigation Convert(INavigationPoint p, NavigationOptions options)
    {
      if (p is Features.RiderSolutionExplorerRootNavigationPoint rootPoint)
      {
        // A solution without a solution file gives an empty path instead of failing.
        var fileName = rootPoint.Solution.SolutionFile?.Location.ToNativeFileSystemPath().FileAccessPath ?? "";
        var rdTreeNodeKind = myProjectModelViewHost.GetIdByItem(rootPoint.Solution);
        return new SolutionExplorerNavigation(fileName, rdTreeNodeKind);
      }

      if (p is Features.RiderSolutionExplorerNavigationPoint projectItemPoint)
      {
        // A null project item gives an empty path. The item, null or not, is still passed to the
        // id lookup.
        var fileName = projectItemPoint.ProjectItem?.Location.ToNativeFileSystemPath().FileAccessPath ?? "";
        var rdTreeNodeKind = myProjectModelViewHost.GetIdByProjectModelElement(projectItemPoint.ProjectItem);
        return new SolutionExplorerNavigation(fileName, rdTreeNodeKind);
      }
      
      throw new ArgumentException("p");
    }
  }
}
