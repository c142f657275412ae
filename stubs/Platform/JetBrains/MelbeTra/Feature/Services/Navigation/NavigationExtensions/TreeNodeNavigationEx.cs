// Stand-in for the vendor platform's navigation helpers of tree nodes: opens the node's file's editor
// at the node.
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Feature.Services.Navigation.NavigationExtensions
{
  public static class TreeNodeNavigationEx
  {
    public static void NavigateToNode(this ITreeNode node, bool activate) =>
      node.GetSourceFile().Navigate(node.GetDocumentRange().TextRange, activate);
  }
}
