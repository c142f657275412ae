using JetBrains.Annotations;
using JetBrains.MelbeTra.Feature.Services.CodeCompletion.Infrastructure.AspectLookupItems.BaseInfrastructure;
using JetBrains.MelbeTra.Feature.Services.CodeCompletion.Infrastructure.LookupItems;

namespace JetBrains.Rider.Backend.Features.CodeCompletion;

public static class CodeCompletionUtils
{
  /**
   * The same as <see cref="LookupItemUtil.GetText()"/>, but not the same as <see cref="ILookupItem.DisplayName"/> and <see cref="ILookupItem.AcceptanceContext"/>.
   * Lookup item could contain an additional content in window, e.g.<ul><li>`methodName <used arguments to override>`</li></ul>
   * This method will be return only `methodName`.
   */
  [PublicAPI]
  public static string GetShortName(this ILookupItem? item)
  {
    // Walks down the chain of wrapped items and stops at the first aspect item it finds.
    for (ILookupItem? currentItem = item; currentItem != null; currentItem = Next(currentItem))
    {
      // TextToMatch can point to the full name (project.class.method), display name or just a name without parameters (method)
      switch (currentItem)
      {
        case IAspectLookupItemBase aspectItem:
          var textToMatch = aspectItem.Matcher.TextToMatch;
          // For the "CreateLambda" matcher text the display name is used instead of the matcher
          // text.
          return textToMatch == "CreateLambda" ? currentItem.DisplayName.Text : textToMatch;
      }
    }

    // If no aspect item is found in the chain, the method falls back to the standard lookup text
    // of the outermost item.
    return LookupItemUtil.GetText(item);
  }

  /// <summary>
  /// Returns the inner item of a wrapper, or null when the item is not a wrapper.
  /// </summary>
  internal static ILookupItem? Next(ILookupItem? currentItem)
  {
    if (currentItem is not IWrappedLookupItem withNext)
      return null;

    var next = withNext.Item;

    // An item that wraps itself ends the chain; without this check the loop in GetShortName would
    // never end.
    return ReferenceEquals(currentItem, next)
      ? null
      : next;
  }
}
