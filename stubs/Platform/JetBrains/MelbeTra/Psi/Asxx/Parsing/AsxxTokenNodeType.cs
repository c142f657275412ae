// Stand-in for the vendor platform's token types of ASP.NET handlers (no lexer of the language is here, so no token has these types).
using JetBrains.MelbeTra.Psi.ExtensionsAPI.Tree;
using JetBrains.MelbeTra.Psi.Parsing;

namespace JetBrains.MelbeTra.Psi.Asxx.Parsing
{
  public static class AsxxTokenNodeType
  {
    public static readonly TokenNodeType ATTRIBUTE_VALUE = new TokenNodeType("ATTRIBUTE_VALUE");
    public static readonly TokenNodeType DIRECTIVE_END = new TokenNodeType("DIRECTIVE_END");
    public static readonly TokenNodeType DIRECTIVE_START = new TokenNodeType("DIRECTIVE_START");
    public static readonly TokenNodeType IDENTIFIER = new TokenNodeType("IDENTIFIER");
  }
}
