/*
 * Describes the IntelliJ RegExp highlighter class, whose field names carry no language prefix. An
 * external name starting with "REGEXP." maps to the rest of the name unchanged, and a remainder
 * that is not listed in Fields gives null.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.MelbeTra.Feature.Services.Daemon.Attributes.Idea;

namespace JetBrains.Rider.Backend.Features.Daemon.HighlighterGeneration.FileData
{
  internal class IdeaRegExpHighlighterClassInfo : IdeaTextAttributesClassInfo
  {
    public static readonly IdeaTextAttributesClassInfo Instance = new IdeaRegExpHighlighterClassInfo();

    private IdeaRegExpHighlighterClassInfo()
    {
      Package  = "org.intellij.lang.regexp";
      ClasName = "RegExpHighlighter";
      Fields   = new HashSet<string>
      {
        "CHARACTER", "DOT", "META", "INVALID_CHARACTER_ESCAPE", "BAD_CHARACTER", "REDUNDANT_ESCAPE",
        "PARENTHS", "BRACES", "BRACKETS", "COMMA", "ESC_CHARACTER", "CHAR_CLASS", "QUOTE_CHARACTER", "COMMENT",
        "QUANTIFIER", "OPTIONS", "NAME"
      };
    }

    [CanBeNull]
    protected override string GetFieldName(string attributeId)
    {
      var name = IdeaHighlightingAttributeIds.GetExternalName(attributeId);
      if (!name.StartsWith("REGEXP."))
        return null;

      // For example, "REGEXP.QUANTIFIER" becomes "QUANTIFIER".
      var fieldName = name.Substring("REGEXP.".Length);
      if (!Fields.Contains(fieldName))
        return null;

      return fieldName;
    }
  }
}
