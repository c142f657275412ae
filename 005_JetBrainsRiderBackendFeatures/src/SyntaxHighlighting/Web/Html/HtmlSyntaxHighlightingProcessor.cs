/*
 * Maps HTML token types, taken from an injected token-type set, to highlighting attribute IDs. Tag
 * names and doctype starts, attribute names, attribute values and the three entity kinds each get
 * an ID, and anything else goes to the base processor. The IDs come from virtual properties, so a
 * subclass can change the colors while keeping the same matching.
 */
using JetBrains.MelbeTra.Daemon.Syntax;
using JetBrains.MelbeTra.Psi.Html.Parsing;
using JetBrains.MelbeTra.Psi.Parsing;

namespace JetBrains.Rider.Backend.Features.SyntaxHighlighting.Web.Html
{
  public class HtmlSyntaxHighlightingProcessor : SyntaxHighlightingProcessor
  {
    /// <summary>
    /// The caller supplies this set, so the same matching works for any token set that implements
    /// the HTML token types; the Razor subclass passes its Razor token types here.
    /// </summary>
    private readonly IHtmlTokenNodeTypes myTokenTypes;

    public HtmlSyntaxHighlightingProcessor(IHtmlTokenNodeTypes tokenTypes)
    {
      myTokenTypes = tokenTypes;
    }

    public override string GetAttributeId(TokenNodeType tokenType)
    {
      if (IsTagName(tokenType))
      {
        return TagNameAttributeId;
      }

      if (IsAttributeName(tokenType))
      {
        return AttributeNameAttributeId;
      }

      if (IsAttributeValue(tokenType))
      {
        return AttributeValueAttributeId;
      }

      if (IsEntity(tokenType))
      {
        return EntityReferenceId;
      }

      return base.GetAttributeId(tokenType);
    }

    protected virtual string EntityReferenceId => "MelbeTra HTML Entity 1";

    protected virtual string AttributeValueAttributeId => "MelbeTra HTML Fallback Attribute Value";

    protected virtual string AttributeNameAttributeId => "MelbeTra HTML Fallback Attribute Name";

    protected virtual string TagNameAttributeId => "MelbeTra HTML Fallback Element Name";

    private bool IsEntity(TokenNodeType tokenType) => 
      tokenType == myTokenTypes.HTML_ENTITY_NAMED || 
      tokenType == myTokenTypes.HTML_ENTITY_DIGITAL || 
      tokenType == myTokenTypes.HTML_ENTITY_HEXIMAL;

    protected bool IsTagName(TokenNodeType tokenType) => 
      tokenType == myTokenTypes.TAG_NAME || 
      tokenType == myTokenTypes.HTML_DOCTYPE_START;

    private bool IsAttributeName(TokenNodeType tokenType) => tokenType == myTokenTypes.ATTRIBUTE_NAME;

    private bool IsAttributeValue(TokenNodeType tokenType) => tokenType == myTokenTypes.ATTRIBUTE_VALUE;
  }
}
