using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.ProjectModel.NuGet.Configs;
using JetBrains.Util;
using NuGet.Protocol.Core.Types;

namespace JetBrains.Rider.PMC.Plugin.NuGet;

/// <summary>
/// Searches several package sources at once, a page at a time: the results of the sources are
/// merged and ordered, a source that fails is left out of the page and its error kept, and the
/// next page starts where this one ended while a source may have more.
/// </summary>
internal class MultiSourcePackageFeed
{
  private const int PageSize = 25;
  private readonly IReadOnlyList<NuGetFeed> myFeeds;
  private readonly NuGetResourceFacade myResourceFacade;
  private readonly ILogger myLogger;

  public MultiSourcePackageFeed(IEnumerable<NuGetFeed> feeds, NuGetResourceFacade resourceFacade, ILogger logger)
  {
    myFeeds = feeds.ToList();
    myResourceFacade = resourceFacade;
    myLogger = logger;
  }

  public Task<SearchResult<IPackageSearchMetadata>> SearchAsync(string searchText, SearchFilter filter, CancellationToken cancellationToken) =>
    ContinueSearchAsync(FeedSearchContinuationToken.StartToken(searchText, filter), cancellationToken);

  public async Task<SearchResult<IPackageSearchMetadata>> ContinueSearchAsync(ContinuationToken continuationToken, CancellationToken cancellationToken)
  {
    var token = (FeedSearchContinuationToken)continuationToken;
    var status = new ConcurrentDictionary<string, LoadingStatus>();
    var errors = new ConcurrentDictionary<string, Exception>();
    var pages = await Task.WhenAll(myFeeds.Select(async feed =>
    {
      try
      {
        var items = (await myResourceFacade.SearchAsync(feed, token.SearchString, token.SearchFilter, token.StartIndex, PageSize, cancellationToken)).ToList();
        status[feed.Name] = items.Count == 0 ? LoadingStatus.NoItemsFound : items.Count < PageSize ? LoadingStatus.NoMoreItems : LoadingStatus.Ready;
        return (IReadOnlyList<IPackageSearchMetadata>)items;
      }
      catch (Exception e) when (e is not OperationCanceledException)
      {
        myLogger.Warn($"Search of {feed.Name} failed: {e.Message}");
        status[feed.Name] = LoadingStatus.ErrorOccurred;
        errors[feed.Name] = e;
        return Array.Empty<IPackageSearchMetadata>();
      }
    }));

    return new SearchResult<IPackageSearchMetadata>
    {
      Items = SearchResultsAggregator.Aggregate(pages, token.SearchString).ToList(),
      RawItemsCount = pages.Sum(page => page.Count),
      NextToken = pages.Any(page => page.Count == PageSize) ? token with { StartIndex = token.StartIndex + PageSize } : null,
      SourceSearchStatus = status,
      SourceSearchException = errors
    };
  }
}
