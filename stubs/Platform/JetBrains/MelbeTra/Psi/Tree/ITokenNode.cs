// Stand-in for the vendor platform's ITokenNode: a token (a leaf) of a syntax tree.
namespace JetBrains.MelbeTra.Psi.Tree
{
  public interface ITokenNode : ITreeNode
  {
    TokenNodeType GetTokenType();
  }
}
