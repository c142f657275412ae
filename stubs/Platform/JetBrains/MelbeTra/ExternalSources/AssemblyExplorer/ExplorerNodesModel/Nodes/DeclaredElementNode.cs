// Stand-in for the vendor platform's DeclaredElementNode: a node of the assembly explorer that shows
// an element of the code model, through its envoy. The code model's stand-in holds no compiled
// elements, so the explorer here builds its nodes from the assemblies' metadata instead.
using JetBrains.MelbeTra.ExternalSources.AssemblyExplorer.ExplorerNodesModel.Core;
using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.ExternalSources.AssemblyExplorer.ExplorerNodesModel.Nodes
{
  public abstract class DeclaredElementNode : ExplorerNode
  {
    protected DeclaredElementNode(ExplorerNode parent = null) : base(parent) { }

    public IDeclaredElementEnvoy Envoy { get; protected set; }
  }
}
