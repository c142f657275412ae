// Stand-in for the vendor platform's IIdentifier (a node of the code model: no file is parsed here, so no such node is made).
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.ExtensionsAPI.Tree
{
  public interface IIdentifier : ITreeNode
  {
    string Name { get; }
  }
}
