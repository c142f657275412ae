// Stand-in for the vendor platform's ModificationUtil: changes of syntax trees.
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.ExtensionsAPI.Tree
{
  public static class ModificationUtil
  {
    /// <summary>Puts the new node in the place of the old one in its parent; gives the node put there.</summary>
    public static T ReplaceChild<T>(ITreeNode oldChild, T newChild) where T : ITreeNode
    {
      if (oldChild.Parent is not TreeElement parent || oldChild is not TreeElement old || newChild is not TreeElement replacement)
        throw new System.InvalidOperationException("Only nodes of a syntax tree are replaced");
      parent.ReplaceChild(old, replacement);
      return newChild;
    }
  }
}
