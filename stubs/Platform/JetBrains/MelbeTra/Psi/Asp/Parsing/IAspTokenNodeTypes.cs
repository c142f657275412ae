// Stand-in for the vendor platform's token types of ASP.NET pages (no lexer of the language is here, so no token has these types).
using JetBrains.MelbeTra.Psi.ExtensionsAPI.Tree;
using JetBrains.MelbeTra.Psi.Parsing;

namespace JetBrains.MelbeTra.Psi.Asp.Parsing
{
  public interface IAspTokenNodeTypes : JetBrains.MelbeTra.Psi.Html.Parsing.IHtmlTokenNodeTypes
  {
    TokenNodeType ASP_BLOCK_END { get; }
    TokenNodeType ASP_COMMENT_END { get; }
    TokenNodeType ASP_COMMENT_START { get; }
    TokenNodeType ASP_DIRECTIVE_START { get; }
    TokenNodeType ASP_SUBSTITUTION_START { get; }
    NodeTypeSet CodeBlocksStart { get; }
  }
}
