using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using NuGet.Protocol.Core.Types;

namespace JetBrains.Rider.PMC.Plugin.NuGet;

/// <summary>
/// The results of a search of a feed, page after page as they are asked for, starting with the page
/// already being fetched; the error of each source that fails a page is reported.
/// </summary>
internal static class PackageFeedEnumerator
{
  public static IEnumerable<IPackageSearchMetadata> Enumerate(MultiSourcePackageFeed feed, Task<SearchResult<IPackageSearchMetadata>> firstPage,
    Action<string, Exception> onSourceError, CancellationToken cancellationToken)
  {
    var page = firstPage.GetAwaiter().GetResult();
    while (true)
    {
      foreach (var (source, error) in page.SourceSearchException)
        onSourceError(source, error);
      foreach (var item in page.Items)
        yield return item;
      if (page.NextToken == null)
        yield break;
      cancellationToken.ThrowIfCancellationRequested();
      page = feed.ContinueSearchAsync(page.NextToken, cancellationToken).GetAwaiter().GetResult();
    }
  }
}
