// Stand-in for the vendor platform's CSharpTokenType: the token types of C#'s syntax trees.
using JetBrains.MelbeTra.Psi.Parsing;

namespace JetBrains.MelbeTra.Psi.CSharp.Parsing
{
  public static class CSharpTokenType
  {
    /// <summary>
    /// Only nine token types are declared in this stub, while the platform's class declares every
    /// C# token type, keywords included.
    /// </summary>
    public static readonly TokenNodeType WHITE_SPACE = new TokenNodeType("WHITE_SPACE");
    public static readonly TokenNodeType RPARENTH = new TokenNodeType("RPARENTH");
    public static readonly TokenNodeType LBRACE = new TokenNodeType("LBRACE");
    public static readonly TokenNodeType RBRACE = new TokenNodeType("RBRACE");
    public static readonly TokenNodeType SEMICOLON = new TokenNodeType("SEMICOLON");
    public static readonly TokenNodeType IDENTIFIER = new TokenNodeType("IDENTIFIER");
    public static readonly TokenNodeType MULTI_LINE_RAW_STRING_LITERAL = new TokenNodeType("MULTI_LINE_RAW_STRING_LITERAL");
    public static readonly TokenNodeType INTERPOLATED_STRING_RAW_MULTI_LINE_START = new TokenNodeType("INTERPOLATED_STRING_RAW_MULTI_LINE_START");
    public static readonly TokenNodeType INTERPOLATED_STRING_RAW_END = new TokenNodeType("INTERPOLATED_STRING_RAW_END");
  }
}
