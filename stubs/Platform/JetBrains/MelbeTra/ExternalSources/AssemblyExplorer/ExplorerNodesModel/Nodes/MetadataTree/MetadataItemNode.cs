// Stand-in for the vendor platform's MetadataItemNode: the assembly explorer's node of an assembly
// whose metadata the explorer reads. It stands in the namespace of the metadata tree's nodes,
// which the files import as a namespace (the backend's project names it `MetadataTree`).
using System.Collections.Generic;
using JetBrains.Application.UI.Controls.Utils;
using JetBrains.Metadata.Reader.API;

namespace JetBrains.MelbeTra.ExternalSources.AssemblyExplorer.ExplorerNodesModel.Nodes.MetadataTree
{
  public abstract class MetadataItemNode : IExplorerNode
  {
    /// <summary>The assembly's metadata, null when its file cannot be read.</summary>
    public abstract IMetadataAssembly Assembly { get; }

    public IEnumerable<object> GetChildren() => MetadataNodes.AssemblyChildren(Assembly);
    public abstract void Present(IPresentableItem item, AssemblyExplorerStyles styles);
  }
}
