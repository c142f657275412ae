/*
 * Resolves an attribute ID to a declaration in one of a fixed list of platform class descriptors,
 * and yields one import string per descriptor. Lookup asks each descriptor in array order and
 * keeps the first non-null answer, so the position in the array decides which class wins when two
 * can resolve the same ID.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.MelbeTra.Feature.Services.Daemon.Attributes.Idea;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Daemon.HighlighterGeneration.FileData
{
  internal static class IdeaAttributesFieldNamesUtil
  {
    [NotNull]
    [ItemNotNull]
    public static IEnumerable<string> Imports => ourClasses.Select(x => x.GetImportString());
    

    [Pure]
    [CanBeNull]
    public static string AttributeIdToDeclaration([NotNull] string attributeId)
    {
      // Returns null when no descriptor resolves the ID, which callers must expect because of the
      // CanBeNull contract.
      return ourClasses
        .Select(c => c.GetAccessibleDeclaration(attributeId))
        .FirstNotNull();
    }

    /// <summary>
    /// The order is significant: earlier entries are asked first by AttributeIdToDeclaration, and
    /// Imports follows the same order.
    /// </summary>
    private static readonly IdeaTextAttributesClassInfo[] ourClasses =
    {
      IdeaCodeInsightColorsClassInfo.Instance,
      IdeaDefaultLanguageHighlighterColorsClassInfo.Instance,
      IdeaEditorColorsColorsClassInfo.Instance,
      IdeaHighlighterColorsClassInfo.Instance,
      IdeaXmlHighlighterColorsClassInfo.Instance,
      IdeaSuggestionSeveritiesProviderClassInfo.Instance,
      IdeaJsHighlighterClassInfo.Instance,
      IdeaTypeScriptHighlighterClassInfo.Instance,
      IdeaCssHighlighterClassInfo.Instance,
      IdeaJsonSyntaxHighlighterFactoryClassInfo.Instance,
      IdeaRegExpHighlighterClassInfo.Instance
    };
  }
}
