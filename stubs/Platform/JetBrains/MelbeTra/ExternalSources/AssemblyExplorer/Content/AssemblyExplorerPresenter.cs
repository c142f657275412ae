// Stand-in for the vendor platform's presenter of the assembly explorer's nodes: each node's text and styles.
using JetBrains.Application.UI.Controls.TreeView;
using JetBrains.Application.UI.Controls.Utils;
using JetBrains.Application.UI.TreeModels;
using JetBrains.MelbeTra.ExternalSources.AssemblyExplorer.ExplorerNodesModel.Nodes;

namespace JetBrains.MelbeTra.ExternalSources.AssemblyExplorer.Content
{
  public sealed class AssemblyExplorerPresenter
  {
    private readonly AssemblyExplorerStyles myStyles;

    public AssemblyExplorerPresenter(AssemblyExplorerStyles styles) { myStyles = styles; }

    public void UpdateItem(object value, TreeModelNode node, IPresentableItem item, PresentationState state)
    {
      if (value is IExplorerNode explorerNode) explorerNode.Present(item, myStyles);
      else item.RichText = value?.ToString() ?? "";
    }
  }
}
