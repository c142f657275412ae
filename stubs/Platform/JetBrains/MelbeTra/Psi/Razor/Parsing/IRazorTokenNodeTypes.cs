// Stand-in for the vendor platform's token types of Razor (no lexer of the language is here, so no token has these types).
using JetBrains.MelbeTra.Psi.ExtensionsAPI.Tree;
using JetBrains.MelbeTra.Psi.Parsing;

namespace JetBrains.MelbeTra.Psi.Razor.Parsing
{
  public interface IRazorTokenNodeTypes : JetBrains.MelbeTra.Psi.Html.Parsing.IHtmlTokenNodeTypes
  {
    NodeTypeSet LeftBracketTypesSet { get; }
    NodeTypeSet RightBracketTypesSet { get; }
    TokenNodeType RAZOR_BLOCK_MARKUP_END { get; }
    TokenNodeType RAZOR_BLOCK_MARKUP_START { get; }
    TokenNodeType RAZOR_CODE { get; }
    TokenNodeType RAZOR_CODE_CLOSED_BRACKET { get; }
    TokenNodeType RAZOR_CODE_OPENED_BRACKET { get; }
    TokenNodeType RAZOR_COMMENT_END { get; }
    TokenNodeType RAZOR_COMMENT_START { get; }
    TokenNodeType RAZOR_IMPLICIT_CODE { get; }
    TokenNodeType RAZOR_KEYWORD { get; }
    TokenNodeType RAZOR_NAMESPACE_CODE { get; }
    TokenNodeType RAZOR_SECTION_CLOSED_BRACKET { get; }
    TokenNodeType RAZOR_SECTION_OPENED_BRACKET { get; }
    TokenNodeType RAZOR_TRANSITION { get; }
    TokenNodeType RAZOR_TRANSITION_CODE { get; }
    TokenNodeType RAZOR_WRAPPER_CLOSED_BRACKET { get; }
    TokenNodeType RAZOR_WRAPPER_CODE { get; }
    TokenNodeType RAZOR_WRAPPER_IMPLICIT_CODE { get; }
    TokenNodeType RAZOR_WRAPPER_OPENED_BRACKET { get; }
  }
}
