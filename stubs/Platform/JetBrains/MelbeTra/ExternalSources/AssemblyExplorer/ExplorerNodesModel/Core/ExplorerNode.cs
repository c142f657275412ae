// Stand-in for the vendor platform's ExplorerNode: a node of an assembly explorer's tree under its parent node.
namespace JetBrains.MelbeTra.ExternalSources.AssemblyExplorer.ExplorerNodesModel.Core
{
  public abstract class ExplorerNode
  {
    protected ExplorerNode(ExplorerNode parent) => Parent = parent;

    public ExplorerNode Parent { get; }
  }
}
