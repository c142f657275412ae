// Stand-in for the vendor platform's lookup of the node of a kind at an offset of a file: the nearest
// node of that kind above the innermost node at the offset (that node counted).
namespace JetBrains.MelbeTra.Psi.Tree
{
  public static class ContainingNodeAtEx
  {
    public static T GetContainingNodeAt<T>(this IFile file, TreeOffset offset) where T : class, ITreeNode =>
      file.FindNodeAt(offset)?.GetContainingNode<T>(_ => true, true);
  }
}
