// Stand-in for the vendor platform's AssemblyExplorerNamespaceNavigationPoint: a namespace's node of
// the assembly explorer, which navigation selects in the explorer.
using JetBrains.Application.UI.TreeModels;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.ExternalSources.AssemblyExplorer.Navigation
{
  public class AssemblyExplorerNamespaceNavigationPoint : AssemblyExplorerModuleNavigationPoint
  {
    public AssemblyExplorerNamespaceNavigationPoint(ISolution solution, TreeModelNode node) : base(solution, node) { }
  }
}
