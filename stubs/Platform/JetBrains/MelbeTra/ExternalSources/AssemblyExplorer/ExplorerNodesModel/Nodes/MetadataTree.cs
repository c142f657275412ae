// Stand-in for the vendor platform's MetadataTree: the assembly explorer's nodes of metadata; its
// MetadataItemNode is the node of an assembly whose metadata the explorer reads.
using System.Collections.Generic;
using JetBrains.Application.UI.Controls.Utils;
using JetBrains.Metadata.Reader.API;

namespace JetBrains.MelbeTra.ExternalSources.AssemblyExplorer.ExplorerNodesModel.Nodes
{
  public static class MetadataTree
  {
    public abstract class MetadataItemNode : IExplorerNode
    {
      /// <summary>The assembly's metadata, null when its file cannot be read.</summary>
      public abstract IMetadataAssembly Assembly { get; }

      public IEnumerable<object> GetChildren() => MetadataNodes.AssemblyChildren(Assembly);
      public abstract void Present(IPresentableItem item, AssemblyExplorerStyles styles);
    }
  }
}
