/*
 * Describes the IntelliJ JSON syntax highlighter factory class. It turns attribute ids whose
 * external name starts with "JSON." into field names by swapping that prefix for "JSON_". Names
 * that do not produce a listed field give null, so GetAccessibleDeclaration returns null for them.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.MelbeTra.Feature.Services.Daemon.Attributes.Idea;

namespace JetBrains.Rider.Backend.Features.Daemon.HighlighterGeneration.FileData
{
  internal class IdeaJsonSyntaxHighlighterFactoryClassInfo : IdeaTextAttributesClassInfo
  {
    public static readonly IdeaTextAttributesClassInfo Instance = new IdeaJsonSyntaxHighlighterFactoryClassInfo();

    private IdeaJsonSyntaxHighlighterFactoryClassInfo()
    {
      Package   = "com.intellij.json.highlighting";
      ClasName  = "JsonSyntaxHighlighterFactory";
      Fields    = new HashSet<string>
      {
        "JSON_BRACKETS", "JSON_BRACES", "JSON_COMMA", "JSON_COLON", "JSON_NUMBER", "JSON_STRING", "JSON_KEYWORD",
        "JSON_LINE_COMMENT", "JSON_BLOCK_COMMENT", "JSON_IDENTIFIER", "JSON_PROPERTY_KEY",
        "JSON_VALID_ESCAPE", "JSON_INVALID_ESCAPE"
      };
    }

    [CanBeNull]
    protected override string GetFieldName(string attributeId)
    {
      var name = IdeaHighlightingAttributeIds.GetExternalName(attributeId);
      if (!name.StartsWith("JSON."))
        return null;

      // For example, "JSON.PROPERTY_KEY" becomes "JSON_PROPERTY_KEY". "JSON.FOO" would give
      // "JSON_FOO", which is not in Fields, so the method returns null.
      var fieldName = "JSON_" + name.Substring("JSON.".Length);
      if (!Fields.Contains(fieldName))
        return null;

      return fieldName;
    }
  }
}
