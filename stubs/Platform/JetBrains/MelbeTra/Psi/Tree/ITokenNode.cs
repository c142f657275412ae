// Stand-in for the vendor platform's ITokenNode: a token (a leaf) of a syntax tree.
using JetBrains.MelbeTra.Psi.Parsing;

namespace JetBrains.MelbeTra.Psi.Tree
{
  public interface ITokenNode : ITreeNode
  {
    TokenNodeType GetTokenType();
  }
}
