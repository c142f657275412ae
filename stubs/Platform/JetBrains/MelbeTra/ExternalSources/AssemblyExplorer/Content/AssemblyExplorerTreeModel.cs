// Stand-in for the vendor platform's AssemblyExplorerTreeModel: the tree of the assembly explorer
// over its model: the added assemblies at the root, each node's children from the node, in the
// order of the explorer's comparer.
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.UI.TreeModels;
using JetBrains.MelbeTra.ExternalSources.AssemblyExplorer.ExplorerNodesModel.Core;
using JetBrains.MelbeTra.ExternalSources.AssemblyExplorer.ExplorerNodesModel.Nodes;

namespace JetBrains.MelbeTra.ExternalSources.AssemblyExplorer.Content
{
  public sealed class AssemblyExplorerTreeModel : TreeModel
  {
    private readonly AssemblyExplorerModel myModel;
    private readonly IComparer<object> myComparer;

    public AssemblyExplorerTreeModel(AssemblyExplorerModel model, IComparer<object> comparer)
    {
      myModel = model;
      myComparer = comparer;
    }

    protected override IEnumerable<object> GetRootValues() => myModel.Root.Children;

    protected override IEnumerable<object> GetChildValues(object value) =>
      value is IExplorerNode node ? node.GetChildren().OrderBy(child => child, myComparer).ToList() : Enumerable.Empty<object>();
  }
}
