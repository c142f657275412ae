// Stand-in for the vendor platform's TokenNodeType: the type of a token of a syntax tree.
namespace JetBrains.MelbeTra.Psi.Tree
{
  public class TokenNodeType : NodeType
  {
    public TokenNodeType(string name) : base(name) { }
  }
}
