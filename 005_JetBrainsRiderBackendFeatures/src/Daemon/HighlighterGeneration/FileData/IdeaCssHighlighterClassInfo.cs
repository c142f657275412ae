/*
 * Describes the CSS highlighter class on the IntelliJ side and maps attribute ids whose external
 * name starts with "CSS." to one of its listed fields. Most names map by replacing the prefix with
 * "CSS_". Two ids are mapped by hand, and any result not in Fields yields null, so
 * GetAccessibleDeclaration returns null for it.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.MelbeTra.Feature.Services.Daemon.Attributes.Idea;

namespace JetBrains.Rider.Backend.Features.Daemon.HighlighterGeneration.FileData
{
  internal class IdeaCssHighlighterClassInfo : IdeaTextAttributesClassInfo
  {
    public static readonly IdeaTextAttributesClassInfo Instance = new IdeaCssHighlighterClassInfo();

    private IdeaCssHighlighterClassInfo()
    {
      Package  = "com.intellij.psi.css.impl.util";
      ClasName = "CssHighlighter";
      Fields   = new HashSet<string>
      {
        "CSS_IDENT", "CSS_COMMENT", "CSS_PROPERTY_NAME", "CSS_PROPERTY_VALUE", "CSS_TAG_NAME",
        "CSS_STRING", "CSS_NUMBER", "CSS_KEYWORD", "CSS_IMPORTANT", "CSS_FUNCTION", "CSS_URL", "CSS_OPERATORS",
        "CSS_PARENTHESES", "CSS_BRACKETS", "CSS_BRACES", "CSS_DOT", "CSS_SEMICOLON", "CSS_COLON", "CSS_COMMA",
        "CSS_BAD_CHARACTER", "CSS_COLOR", "CSS_PSEUDO", "CSS_ID_SELECTOR", "CSS_UNICODE_RANGE"
      };
    }

    [CanBeNull]
    protected override string GetFieldName(string attributeId)
    {
      var name = IdeaHighlightingAttributeIds.GetExternalName(attributeId);
      if (!name.StartsWith("CSS."))
        return null;

      // These two ids are matched exactly, so their field names do not depend on what the prefix
      // swap would produce.
      if (attributeId == "IDEA_CSS.UNICODE.RANGE")
        return "CSS_UNICODE_RANGE";

      if (attributeId == "IDEA_CSS.HASH")
        return "CSS_ID_SELECTOR";

      // Drops the four-character prefix. For example, an external name "CSS.NUMBER" becomes
      // "CSS_NUMBER", which is in Fields.
      var fieldName = "CSS_" + name.Substring("CCS.".Length);
      if (!Fields.Contains(fieldName))
        return null;

      return fieldName;
    }
  }
}
