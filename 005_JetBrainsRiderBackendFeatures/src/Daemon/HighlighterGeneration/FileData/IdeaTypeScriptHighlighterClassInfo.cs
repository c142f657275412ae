/*
 * Describes the IntelliJ TypeScript highlighter class and maps IDEA attribute ids to its fields,
 * mostly by replacing the "TS." prefix of the external name with "TS_". FUNCTION_ARROW is the one
 * listed field without that prefix. It and the bad-character id are matched by exact id rather
 * than by the general rule. Anything that does not land in Fields gives null.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.MelbeTra.Feature.Services.Daemon.Attributes.Idea;

namespace JetBrains.Rider.Backend.Features.Daemon.HighlighterGeneration.FileData
{
  internal class IdeaTypeScriptHighlighterClassInfo : IdeaTextAttributesClassInfo
  {
    public static readonly IdeaTextAttributesClassInfo Instance = new IdeaTypeScriptHighlighterClassInfo();

    private IdeaTypeScriptHighlighterClassInfo()
    {
      Package   = "com.intellij.lang.javascript.highlighting";
      ClasName  = "TypeScriptHighlighter";
      Fields    = new HashSet<string>
      {
        "TS_KEYWORD",
        "TS_STRING", "TS_NUMBER", "TS_REGEXP",
        "TS_LINE_COMMENT", "TS_BLOCK_COMMENT", "TS_DOC_COMMENT",
        "TS_OPERATION_SIGN", "TS_PARENTHS", "TS_BRACKETS", "TS_BRACES", "TS_COMMA", "TS_DOT", "TS_SEMICOLON",
        "TS_BAD_CHARACTER",
        "TS_DOC_TAG", "TS_DOC_MARKUP", "TS_VALID_STRING_ESCAPE", "TS_INVALID_STRING_ESCAPE",

        "TS_LOCAL_VARIABLE",
        "TS_PARAMETER", "TS_TYPE_PARAMETER",
        "TS_INSTANCE_MEMBER_VARIABLE", "TS_STATIC_MEMBER_VARIABLE",
        "TS_GLOBAL_VARIABLE", "TS_GLOBAL_FUNCTION",
        "TS_STATIC_MEMBER_FUNCTION", "TS_INSTANCE_MEMBER_FUNCTION",
        "TS_CLASS", "TS_INTERFACE", "TS_MODULE_NAME",

        "FUNCTION_ARROW"
      };
    }

    [CanBeNull]
    protected override string GetFieldName(string attributeId)
    {
      // This check comes before the prefix test, so the id maps even if its external name does not
      // start with "TS.".
      if (attributeId == "IDEA_TS.FUNCTION_ARROW")
        return "FUNCTION_ARROW";

      var name = IdeaHighlightingAttributeIds.GetExternalName(attributeId);
      if (!name.StartsWith("TS."))
        return null;

      // Reached only once the external name starts with "TS.". The id is matched exactly, so its
      // field does not depend on what the prefix swap would produce.
      if (attributeId == "IDEA_TS.BADCHARACTER")
        return "TS_BAD_CHARACTER";

      // For example, "TS.LOCAL_VARIABLE" becomes "TS_LOCAL_VARIABLE".
      var fieldName = "TS_" + name.Substring("TS.".Length);
      if (!Fields.Contains(fieldName))
        return null;

      return fieldName;
    }
  }
}
