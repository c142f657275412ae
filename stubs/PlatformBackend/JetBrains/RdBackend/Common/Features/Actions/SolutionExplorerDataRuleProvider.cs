// Stand-in for the vendor platform's SolutionExplorerDataRuleProvider: the elements of the project model that the IDE's project view names by their ids.
using System.Collections.Generic;
using System.Linq;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.ProjectModel.View;

namespace JetBrains.RdBackend.Common.Features.Actions
{
  public static class SolutionExplorerDataRuleProvider
  {
    public static IEnumerable<IProjectModelElement> GetProjectModelElements(IEnumerable<int> ids, ISolution solution)
    {
      var view = solution.GetComponent<ProjectModelViewHost>();
      return ids.SelectMany(view.GetItemsById).ToList();
    }
  }
}
