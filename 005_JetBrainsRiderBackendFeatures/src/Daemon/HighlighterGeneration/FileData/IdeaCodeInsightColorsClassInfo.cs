/*
 * Describes a platform colors class by its package, class name and known field names, and is
 * exposed as a single shared instance through a private constructor. One warning attribute ID is
 * mapped by hand to its field, and every other ID goes through the base field-name lookup.
 */
using System.Collections.Generic;
using JetBrains.MelbeTra.Feature.Services.Daemon;

namespace JetBrains.Rider.Backend.Features.Daemon.HighlighterGeneration.FileData
{
  [System.Diagnostics.CodeAnalysis.SuppressMessage("MelbeTra", "InconsistentNaming")]
  internal class IdeaCodeInsightColorsClassInfo : IdeaTextAttributesClassInfo
  {
    /// <summary>
    /// Listed in IdeaAttributesFieldNamesUtil, so this instance takes part in every declaration
    /// lookup.
    /// </summary>
    public static readonly IdeaTextAttributesClassInfo Instance = new IdeaCodeInsightColorsClassInfo();

    private IdeaCodeInsightColorsClassInfo()
    {
      Package = "com.intellij.openapi.editor.colors";
      ClasName = "CodeInsightColors";
      Fields = new HashSet<string>
      {
        "WRONG_REFERENCES_ATTRIBUTES",
        "ERRORS_ATTRIBUTES",
        "WARNINGS_ATTRIBUTES",
        "NOT_USED_ELEMENT_ATTRIBUTES",
        "MATCHED_BRACE_ATTRIBUTES",
        "UNMATCHED_BRACE_ATTRIBUTES",
        "TODO_DEFAULT_ATTRIBUTES",
        "HYPERLINK_ATTRIBUTES",
        "LINE_FULL_COVERAGE",
        "LINE_PARTIAL_COVERAGE",
        "LINE_NONE_COVERAGE"
      };
    }

    protected override string GetFieldName(string attributeId)
    {
      // An exact, case-sensitive match: this ID returns WARNINGS_ATTRIBUTES without consulting the
      // base lookup or the field set.
      if (attributeId == "IDEA_WARNING_ATTRIBUTES")
        return "WARNINGS_ATTRIBUTES";
      return base.GetFieldName(attributeId);
    }
  }
}
