/*
 * Maps Asxx lexer token types to highlighting attribute IDs. Directive start and end tokens always
 * get the block-tag ID. In transitions-only mode every other token gets null. Otherwise
 * identifiers and attribute values get their own IDs, and any other token goes to the base
 * processor.
 */
using JetBrains.MelbeTra.Daemon.Syntax;
using JetBrains.MelbeTra.Daemon.SyntaxHighlighting;
using JetBrains.MelbeTra.Psi.Asxx.Parsing;
using JetBrains.MelbeTra.Psi.Parsing;

namespace JetBrains.Rider.Backend.Features.SyntaxHighlighting.Web.Asxx
{
  public class AsxxSyntaxHighlightingProcessor : SyntaxHighlightingProcessor
  {
    private bool HighlightTransitionsOnly { get; }

    public AsxxSyntaxHighlightingProcessor(bool highlightTransitionsOnly)
    {
      HighlightTransitionsOnly = highlightTransitionsOnly;
    }

    public override string GetAttributeId(TokenNodeType tokenType)
    {
      if (IsDirectiveTag(tokenType))
        return "MelbeTra ASP.NET Block Tag";
      
      // This check comes after the directive check, so directive delimiters keep their color even
      // in transitions-only mode.
      if (HighlightTransitionsOnly)
        return null;
      
      if (IsAttributeName(tokenType))
        return "MelbeTra ASP.NET Attribute Name";
      
      if (IsAttributeValue(tokenType))
        return "MelbeTra ASP.NET Attribute Value";

      return base.GetAttributeId(tokenType);
    }

    private static bool IsDirectiveTag(TokenNodeType tokenType) =>
      tokenType == AsxxTokenNodeType.DIRECTIVE_START || 
      tokenType == AsxxTokenNodeType.DIRECTIVE_END;

    private static bool IsAttributeName(TokenNodeType tokenType) => tokenType == AsxxTokenNodeType.IDENTIFIER;

    private static bool IsAttributeValue(TokenNodeType tokenType) => tokenType == AsxxTokenNodeType.ATTRIBUTE_VALUE;
  }
}
