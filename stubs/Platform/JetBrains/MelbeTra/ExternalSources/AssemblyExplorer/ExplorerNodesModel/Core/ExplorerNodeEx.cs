// Stand-in for the vendor platform's helpers of the explorer's nodes: the node of the assembly file
// that a node stands under (the node itself, or its nearest ancestor that is one).
using JetBrains.MelbeTra.ExternalSources.AssemblyExplorer.ExplorerNodesModel.Nodes;

namespace JetBrains.MelbeTra.ExternalSources.AssemblyExplorer.ExplorerNodesModel.Core
{
  public static class ExplorerNodeEx
  {
    public static IAssemblyFileNode TryGetAssemblyFileNode(this ExplorerNode node)
    {
      for (; node != null; node = node.Parent)
        if (node is IAssemblyFileNode fileNode) return fileNode;
      return null;
    }
  }
}
