/*
 * Maps attribute IDs to fields of the default language colors class, whose colors all carry a
 * DEFAULT_ prefix in their external names. The field name is normally the external name with that
 * prefix removed, and it is accepted only when it appears in the field set. Inline parameter hint
 * IDs and two other IDs are handled as exceptions.
 */
using System.Collections.Generic;
using JetBrains.MelbeTra.Feature.Services.Daemon.Attributes.Idea;

namespace JetBrains.Rider.Backend.Features.Daemon.HighlighterGeneration.FileData
{
  [System.Diagnostics.CodeAnalysis.SuppressMessage("MelbeTra", "InconsistentNaming")]
  internal class IdeaDefaultLanguageHighlighterColorsClassInfo : IdeaTextAttributesClassInfo
  {
    public static readonly IdeaTextAttributesClassInfo Instance = new IdeaDefaultLanguageHighlighterColorsClassInfo();

    /// <summary>
    /// Each null return means this class cannot resolve the ID, so the shared lookup moves on to
    /// the next class descriptor.
    /// </summary>
    protected override string GetFieldName(string attributeId)
    {
      // The external name is fetched before any check, so every path below, including the
      // inline-hint shortcut, depends on it.
      var externalName = IdeaHighlightingAttributeIds.GetExternalName(attributeId);

      // All colors that are part of the color scheme are defined as DEFAULT_*

      if (attributeId.StartsWith("IDEA_INLINE_PARAMETER_HINT"))
        return externalName;
      // The inline-hint check sits above this prefix test, so hint IDs return their external name
      // unchanged and are never checked against the field set.
      if (!externalName.StartsWith("DEFAULT_")) return null;
      // These two IDs pass the prefix test and then go to fixed fields instead of the
      // prefix-stripped name.
      if (attributeId == "IDEA_DEFAULT_DOC_MARKUP")
        return "DOC_COMMENT_MARKUP";
      if (attributeId == "IDEA_DEFAULT_PARENTHS")
        return "PARENTHESES";
      // If the external name is DEFAULT_KEYWORD, for example, the candidate field is KEYWORD,
      // which is in the set and is returned; a candidate missing from the set yields null.
      var field = externalName.Substring("DEFAULT_".Length);
      if (!Fields.Contains(field)) return null;
      return field;
    }

    private IdeaDefaultLanguageHighlighterColorsClassInfo()
    {
      Package = "com.intellij.openapi.editor";
      ClasName = "DefaultLanguageHighlighterColors";
      Fields = new HashSet<string>
      {
        "TEMPLATE_LANGUAGE_COLOR",
        "IDENTIFIER",
        "NUMBER",
        "KEYWORD",
        "STRING",
        "BLOCK_COMMENT",
        "LINE_COMMENT",
        "DOC_COMMENT",
        "OPERATION_SIGN",
        "BRACES",
        "DOT",
        "SEMICOLON",
        "COMMA",
        "PARENTHESES",
        "BRACKETS",
        "LABEL",
        "CONSTANT",
        "LOCAL_VARIABLE",
        "GLOBAL_VARIABLE",
        "FUNCTION_DECLARATION",
        "FUNCTION_CALL",
        "PARAMETER",
        "CLASS_NAME",
        "INTERFACE_NAME",
        "CLASS_REFERENCE",
        "INSTANCE_METHOD",
        "INSTANCE_FIELD",
        "STATIC_METHOD",
        "STATIC_FIELD",
        "DOC_COMMENT_MARKUP",
        "DOC_COMMENT_TAG",
        "DOC_COMMENT_TAG_VALUE",
        "VALID_STRING_ESCAPE",
        "INVALID_STRING_ESCAPE",
        "PREDEFINED_SYMBOL",
        "METADATA",
        "MARKUP_TAG",
        "MARKUP_ATTRIBUTE",
        "MARKUP_ENTITY",
        "INLINE_PARAMETER_HINT",
        "INLINE_PARAMETER_HINT_HIGHLIGHTED",
        "INLINE_PARAMETER_HINT_CURRENT"
      };
    }
  }
}
