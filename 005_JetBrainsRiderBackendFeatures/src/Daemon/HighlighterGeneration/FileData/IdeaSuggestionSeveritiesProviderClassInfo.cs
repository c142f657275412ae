/*
 * Describes a Rider interop class that holds a single SUGGESTION field, exposed as a single shared
 * instance. Field-name resolution is left entirely to the base lookup.
 */
using System.Collections.Generic;

namespace JetBrains.Rider.Backend.Features.Daemon.HighlighterGeneration.FileData
{
  [System.Diagnostics.CodeAnalysis.SuppressMessage("MelbeTra", "InconsistentNaming")]
  internal class IdeaSuggestionSeveritiesProviderClassInfo : IdeaTextAttributesClassInfo
  {
    public static readonly IdeaTextAttributesClassInfo Instance = new IdeaSuggestionSeveritiesProviderClassInfo();

    private IdeaSuggestionSeveritiesProviderClassInfo()
    {
      Package = "com.jetbrains.rider.ideaInterop";
      ClasName = "SuggestionSeveritiesProvider";
      Fields = new HashSet<string>
      {
        "SUGGESTION",
      };
    }
  }
}
