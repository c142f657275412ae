// Stand-in for the vendor platform's CachedDeclarationsCollector: the declarations (or other nodes)
// of a file, of a kind, in the order of the tree.
using System.Collections.Generic;
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.Caches.SymbolCache
{
  public static class CachedDeclarationsCollector
  {
    /// <summary>The nodes of the file of the kind, in the order of the tree.</summary>
    public static IEnumerable<T> Run<T>(IFile file) where T : class, ITreeNode => Collect<T>(file);

    private static IEnumerable<T> Collect<T>(ITreeNode node) where T : class, ITreeNode
    {
      if (node is T found) yield return found;
      for (var child = node.FirstChild; child != null; child = child.NextSibling)
        foreach (var inner in Collect<T>(child))
          yield return inner;
    }
  }
}
