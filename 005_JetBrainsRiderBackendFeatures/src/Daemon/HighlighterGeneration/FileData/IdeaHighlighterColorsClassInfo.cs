/*
 * Describes the basic highlighter colors class with three fields as a single shared instance. It
 * does not override GetFieldName, so the base lookup alone decides which IDs map to these fields.
 */
using System.Collections.Generic;

namespace JetBrains.Rider.Backend.Features.Daemon.HighlighterGeneration.FileData
{
  [System.Diagnostics.CodeAnalysis.SuppressMessage("MelbeTra", "InconsistentNaming")]
  internal class IdeaHighlighterColorsClassInfo : IdeaTextAttributesClassInfo
  {
    public static readonly IdeaTextAttributesClassInfo Instance = new IdeaHighlighterColorsClassInfo();

    private IdeaHighlighterColorsClassInfo()
    {
      Package = "com.intellij.openapi.editor";
      ClasName = "HighlighterColors";
      Fields = new HashSet<string>
      {
        "NO_HIGHLIGHTING",
        "TEXT",
        "BAD_CHARACTER"
      };
    }
  }
}
