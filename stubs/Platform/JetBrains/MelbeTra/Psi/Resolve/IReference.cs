// Stand-in for the vendor platform's IReference (a node of the code model: no file is parsed here, so no such node is made).
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.Resolve
{
  public interface IReference
  {
    ITreeNode GetTreeNode();
    IResolveResult Resolve();
    /// <summary>The name that the reference is written with: its node's text.</summary>
    string GetName() => GetTreeNode()?.GetText();
  }
}
