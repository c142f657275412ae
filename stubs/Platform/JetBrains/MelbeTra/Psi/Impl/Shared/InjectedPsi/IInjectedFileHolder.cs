// Stand-in for the vendor platform's IInjectedFileHolder: holds the tree of code injected into a node of another file.
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.Impl.Shared.InjectedPsi
{
  public interface IInjectedFileHolder : ITreeNode
  {
    ITreeNode OriginalNode { get; }
  }
}
