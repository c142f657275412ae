/*
 * Immutable token holding a search's start index, query text and filter; StartToken builds one
 * that begins at index zero.
 */
using NuGet.Protocol.Core.Types;

namespace JetBrains.Rider.PMC.Plugin.NuGet;

internal record FeedSearchContinuationToken(int StartIndex, string SearchString, SearchFilter SearchFilter) : ContinuationToken
{
  public static FeedSearchContinuationToken StartToken(string searchString, SearchFilter filter)
  {
    return new FeedSearchContinuationToken(0, searchString, filter);
  }
}
