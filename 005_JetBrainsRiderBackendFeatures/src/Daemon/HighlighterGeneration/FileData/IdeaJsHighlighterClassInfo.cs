/*
 * Maps attribute IDs to fields of the JavaScript highlighter class. An external name with a JS.
 * prefix is rewritten to a JS_ field name, and it resolves only when that field appears in the
 * set. The arrow-function ID is the one exception and maps directly to FUNCTION_ARROW, which has
 * no JS_ prefix and so cannot come out of the rewrite.
 */
using System.Collections.Generic;
using JetBrains.MelbeTra.Feature.Services.Daemon.Attributes.Idea;

namespace JetBrains.Rider.Backend.Features.Daemon.HighlighterGeneration.FileData
{
  [System.Diagnostics.CodeAnalysis.SuppressMessage("MelbeTra", "InconsistentNaming")]
  internal class IdeaJsHighlighterClassInfo : IdeaTextAttributesClassInfo
  {
    public static readonly IdeaTextAttributesClassInfo Instance = new IdeaJsHighlighterClassInfo();

    protected override string GetFieldName(string attributeId)
    {
      // This check runs before the external name is fetched, so the arrow ID resolves even without
      // a JS. external name, and it is not checked against the field set.
      if (attributeId == "IDEA_JS.FUNCTION_ARROW")
        return "FUNCTION_ARROW";

      // Unlike the base lookup, this override fully replaces it, so no ID outside the JS. scheme
      // or the arrow case ever resolves here.
      var externalName = IdeaHighlightingAttributeIds.GetExternalName(attributeId);
      // For example an external name JS.KEYWORD becomes JS_KEYWORD, and a name resolves only
      // when that exact string is in the field set.
      if (!externalName.StartsWith("JS.")) return null;
      var field = "JS_" + externalName.Substring("JS.".Length);
      if (!Fields.Contains(field)) return null;
      return field;
    }

    private IdeaJsHighlighterClassInfo()
    {
      Package = "com.intellij.lang.javascript.highlighting";
      ClasName = "JSHighlighter";
      Fields = new HashSet<string>
      {
        "JS_KEYWORD",
        "JS_STRING",
        "JS_NUMBER",
        "JS_REGEXP",
        "JS_LINE_COMMENT",
        "JS_BLOCK_COMMENT",
        "JS_DOC_COMMENT",
        "JS_OPERATION_SIGN",
        "JS_PARENTHS",
        "JS_BRACKETS",
        "JS_BRACES",
        "JS_COMMA",
        "JS_DOT",
        "JS_SEMICOLON",
        "JS_BAD_CHARACTER",
        "JS_DOC_TAG",
        "JS_DOC_MARKUP",
        "JS_VALID_STRING_ESCAPE",
        "JS_INVALID_STRING_ESCAPE",
        "JS_LOCAL_VARIABLE",
        "JS_PARAMETER",
        "JS_INSTANCE_MEMBER_VARIABLE",
        "JS_STATIC_MEMBER_VARIABLE",
        "JS_GLOBAL_VARIABLE",
        "JS_GLOBAL_FUNCTION",
        "JS_STATIC_MEMBER_FUNCTION",
        "JS_INSTANCE_MEMBER_FUNCTION",
        "JS_CLASS",
        "JS_INTERFACE",
        "JS_LABEL",
        "JS_MODULE_NAME",
        "FUNCTION_ARROW"
      };
    }
  }
}
