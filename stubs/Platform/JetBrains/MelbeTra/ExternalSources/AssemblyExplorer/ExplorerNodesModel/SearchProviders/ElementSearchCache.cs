// Stand-in for the vendor platform's ElementSearchCache: the search of the elements of the assembly
// explorer's assemblies (the explorer's search is the IDE's; the cache holds nothing here).
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.ExternalSources.AssemblyExplorer.ExplorerNodesModel.SearchProviders
{
  [SolutionComponent]
  public class ElementSearchCache
  {
  }
}
