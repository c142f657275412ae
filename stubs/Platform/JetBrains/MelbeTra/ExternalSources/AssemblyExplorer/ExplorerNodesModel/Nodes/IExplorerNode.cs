// Stand-in for the vendor platform's nodes of the assembly explorer as its tree model and presenter
// take them: the nodes below a node and how a node is shown.
using System.Collections.Generic;
using JetBrains.Application.UI.Controls.Utils;

namespace JetBrains.MelbeTra.ExternalSources.AssemblyExplorer.ExplorerNodesModel.Nodes
{
  public interface IExplorerNode
  {
    IEnumerable<object> GetChildren();
    void Present(IPresentableItem item, AssemblyExplorerStyles styles);
  }
}
