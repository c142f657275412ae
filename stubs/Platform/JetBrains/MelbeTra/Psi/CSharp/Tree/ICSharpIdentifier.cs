// Stand-in for the vendor platform's ICSharpIdentifier (a token of the code model: no file is parsed here, so no such node is made).
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.CSharp.Tree
{
  public interface ICSharpIdentifier : ICSharpTreeNode, ITokenNode
  {
    /// <summary>The name that the identifier writes.</summary>
    string Name => GetText();
  }
}
