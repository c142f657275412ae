/*
 * Static factories build a SearchResult<T> from an array or a read-only list, setting
 * RawItemsCount to the item count, or an empty result whose RawItemsCount is left at its default.
 */
using System.Collections.Generic;

namespace JetBrains.Rider.PMC.Plugin.NuGet;

public static class SearchResult
{
  public static SearchResult<T> FromItems<T>(params T[] items)
  {
    return new SearchResult<T>
    {
      Items = items,
      RawItemsCount = items.Length
    };
  }

  public static SearchResult<T> FromItems<T>(IReadOnlyList<T> items)
  {
    return new SearchResult<T>
    {
      Items = items,
      RawItemsCount = items.Count
    };
  }

  public static SearchResult<T> Empty<T>()
  {
    return new SearchResult<T>
    {
      Items = System.Array.Empty<T>()
    };
  }
}
