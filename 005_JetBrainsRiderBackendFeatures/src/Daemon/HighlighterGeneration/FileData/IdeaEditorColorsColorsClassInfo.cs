/*
 * Describes the editor colors class with its package, class name and field set, exposed as a
 * single shared instance. One clickable-reference attribute ID is redirected to the hyperlink
 * color field, and every other ID falls through to the base field-name lookup.
 */
using System.Collections.Generic;
using JetBrains.MelbeTra.Feature.Services.Daemon;

namespace JetBrains.Rider.Backend.Features.Daemon.HighlighterGeneration.FileData
{
  [System.Diagnostics.CodeAnalysis.SuppressMessage("MelbeTra", "InconsistentNaming")]
  internal class IdeaEditorColorsColorsClassInfo : IdeaTextAttributesClassInfo
  {
    public static readonly IdeaTextAttributesClassInfo Instance = new IdeaEditorColorsColorsClassInfo();

    private IdeaEditorColorsColorsClassInfo()
    {
      Package = "com.intellij.openapi.editor.colors";
      ClasName = "EditorColors";
      Fields = new HashSet<string>
      {
        "REFERENCE_HYPERLINK_COLOR",
        "SEARCH_RESULT_ATTRIBUTES",
        "LIVE_TEMPLATE_ATTRIBUTES",
        "WRITE_SEARCH_RESULT_ATTRIBUTES",
        "IDENTIFIER_UNDER_CARET_ATTRIBUTES",
        "WRITE_IDENTIFIER_UNDER_CARET_ATTRIBUTES",
        "INJECTED_LANGUAGE_FRAGMENT"
      };
    }

    protected override string GetFieldName(string attributeId)
    {
      // This exact ID resolves to REFERENCE_HYPERLINK_COLOR before the base lookup runs, so it
      // does not depend on how the base derives names.
      if (attributeId == "IDEA_CTRL_CLICKABLE")
        return "REFERENCE_HYPERLINK_COLOR";
      return base.GetFieldName(attributeId);
    }
  }
}
