// Stand-in for the vendor platform's token types of Visual Basic (no lexer of the language is here, so no token has these types).
using JetBrains.MelbeTra.Psi.ExtensionsAPI.Tree;
using JetBrains.MelbeTra.Psi.Parsing;

namespace JetBrains.MelbeTra.Psi.VB.Parsing
{
  public static class VBTokenType
  {
    public static readonly TokenNodeType CHAR_LITERAL = new TokenNodeType("CHAR_LITERAL");
    public static readonly NodeTypeSet COMPOUND_END_TOKEN = new NodeTypeSet();

    /// <summary>The type of Visual Basic's keyword tokens.</summary>
    public class KeywordTokenNodeType : TokenNodeType
    {
      public KeywordTokenNodeType(string name) : base(name) { }
      public override bool IsKeyword => true;
    }
  }
}
