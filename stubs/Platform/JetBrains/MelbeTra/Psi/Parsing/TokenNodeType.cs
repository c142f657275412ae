// Stand-in for the vendor platform's TokenNodeType: the type of a token of a syntax tree.
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.Parsing
{
  public class TokenNodeType : NodeType
  {
    public TokenNodeType(string name) : base(name) { }

    public virtual bool IsWhitespace => false;
    public virtual bool IsComment => false;
    public virtual bool IsStringLiteral => false;
    public virtual bool IsConstantLiteral => false;
    public virtual bool IsIdentifier => false;
    public virtual bool IsKeyword => false;
  }
}
