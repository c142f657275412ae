// Stand-in for the vendor platform's token types of JavaScript (no lexer of the language is here, so no token has these types).
using JetBrains.MelbeTra.Psi.ExtensionsAPI.Tree;
using JetBrains.MelbeTra.Psi.Parsing;

namespace JetBrains.MelbeTra.Psi.JavaScript.Parsing
{
  public static class JavaScriptTokenType
  {
    public static readonly TokenNodeType AS = new TokenNodeType("AS");
    public static readonly TokenNodeType ASYNC = new TokenNodeType("ASYNC");
    public static readonly TokenNodeType AWAIT = new TokenNodeType("AWAIT");
    public static readonly TokenNodeType CALL = new TokenNodeType("CALL");
    public static readonly TokenNodeType C_STYLE_COMMENT = new TokenNodeType("C_STYLE_COMMENT");
    public static readonly TokenNodeType END_OF_LINE_COMMENT = new TokenNodeType("END_OF_LINE_COMMENT");
    public static readonly TokenNodeType IDENTIFIER = new TokenNodeType("IDENTIFIER");
    public static readonly TokenNodeType IS = new TokenNodeType("IS");
    public static readonly TokenNodeType LET = new TokenNodeType("LET");
    public static readonly TokenNodeType NO_SUBSTITUTION_TEMPLATE = new TokenNodeType("NO_SUBSTITUTION_TEMPLATE");
    public static readonly TokenNodeType NUMERIC_LITERAL = new TokenNodeType("NUMERIC_LITERAL");
    public static readonly TokenNodeType OF = new TokenNodeType("OF");
    public static readonly TokenNodeType STATIC = new TokenNodeType("STATIC");
    public static readonly TokenNodeType STRING_LITERAL = new TokenNodeType("STRING_LITERAL");
    public static readonly TokenNodeType TEMPLATE_HEAD = new TokenNodeType("TEMPLATE_HEAD");
    public static readonly TokenNodeType TEMPLATE_MIDDLE = new TokenNodeType("TEMPLATE_MIDDLE");
    public static readonly TokenNodeType TEMPLATE_TAIL = new TokenNodeType("TEMPLATE_TAIL");
  }
}
