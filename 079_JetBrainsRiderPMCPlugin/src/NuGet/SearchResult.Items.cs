using System.Collections.Generic;

namespace JetBrains.Rider.PMC.Plugin.NuGet;

/// <summary>
/// A page of search results: the items kept and how many the source returned before filtering.
/// </summary>
public class SearchResult<T>
{
  public IReadOnlyList<T> Items { get; init; } = System.Array.Empty<T>();
  public int RawItemsCount { get; init; }

  /// <summary>Where the search goes on; null when every source has given all it has.</summary>
  public ContinuationToken NextToken { get; init; }

  /// <summary>How the search of each source went, by the source's name.</summary>
  public IReadOnlyDictionary<string, LoadingStatus> SourceSearchStatus { get; init; } = new Dictionary<string, LoadingStatus>();

  /// <summary>The error of each source whose search failed, by the source's name.</summary>
  public IReadOnlyDictionary<string, System.Exception> SourceSearchException { get; init; } = new Dictionary<string, System.Exception>();
}
