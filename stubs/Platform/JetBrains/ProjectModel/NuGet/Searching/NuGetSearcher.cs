// Stand-in for the vendor platform's NuGetSearcher: searches the solution's package sources (feeds or
// folders of packages, as NuGet's settings for the solution name them) with NuGet's client libraries.
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.ProjectModel.NuGet.Configs;
using JetBrains.ProjectModel.NuGet.Operations;
using NuGet.Common;
using NuGet.Protocol;
using NuGet.Protocol.Core.Types;

namespace JetBrains.ProjectModel.NuGet.Searching
{
  [SolutionComponent]
  public class NuGetSearcher
  {
    private readonly NuGetConfigManager myConfigManager;

    public NuGetSearcher(NuGetConfigManager configManager) { myConfigManager = configManager; }

    /// <summary>The enabled feeds of the effective configuration, searched first and fallen back to.</summary>
    public NuGetFeedContext GetFeedContext()
    {
      var config = myConfigManager.EffectiveConfig.Value.Valid;
      return new NuGetFeedContext(config.RepositoryProvider, config.EnabledFeeds, config.EnabledFeeds);
    }

    /// <summary>The packages of the context's primary feeds that match the query, the first <paramref name="take"/> of each feed in its order.</summary>
    public async Task<IReadOnlyList<IPackageSearchMetadata>> SearchAsync(string query, NuGetFeedContext feedContext, bool includePrerelease, int take, CancellationToken cancellationToken)
    {
      var found = new List<IPackageSearchMetadata>();
      using var cache = new SourceCacheContext();
      foreach (var feed in feedContext.PrimaryFeeds)
      {
        var search = await feedContext.RepositoryProvider.CreateRepository(feed.NativeSource).GetResourceAsync<PackageSearchResource>(cancellationToken);
        if (search == null) continue;
        found.AddRange(await search.SearchAsync(query, new SearchFilter(includePrerelease), 0, take, NullLogger.Instance, cancellationToken));
      }
      return found;
    }
  }
}
