// Stand-in for the vendor platform's token types of an HTML dialect (no lexer of the language is here, so no token has these types).
using JetBrains.MelbeTra.Psi.ExtensionsAPI.Tree;
using JetBrains.MelbeTra.Psi.Parsing;

namespace JetBrains.MelbeTra.Psi.Html.Parsing
{
  public interface IHtmlTokenNodeTypes
  {
    TokenNodeType ATTRIBUTE_NAME { get; }
    TokenNodeType ATTRIBUTE_VALUE { get; }
    TokenNodeType HTML_DOCTYPE_START { get; }
    TokenNodeType HTML_ENTITY_DIGITAL { get; }
    TokenNodeType HTML_ENTITY_HEXIMAL { get; }
    TokenNodeType HTML_ENTITY_NAMED { get; }
    TokenNodeType TAG_NAME { get; }
  }
}
