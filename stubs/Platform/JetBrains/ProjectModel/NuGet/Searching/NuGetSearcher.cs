// Stand-in for the vendor platform's NuGetSearcher: searches the solution's package sources (feeds or
// folders of packages, as NuGet's settings for the solution name them) with NuGet's client libraries.
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.ProjectModel.NuGet.Configs;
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

    public NuGetFeedContext GetFeedContext() => new NuGetFeedContext(myConfigManager.GetEnabledPackageSources());

    /// <summary>The packages of the context's sources that match the query, the first <paramref name="take"/> of each source in its order.</summary>
    public async Task<IReadOnlyList<IPackageSearchMetadata>> SearchAsync(string query, NuGetFeedContext feedContext, bool includePrerelease, int take, CancellationToken cancellationToken)
    {
      var found = new List<IPackageSearchMetadata>();
      using var cache = new SourceCacheContext();
      foreach (var source in feedContext.Sources)
      {
        var search = await Repository.Factory.GetCoreV3(source).GetResourceAsync<PackageSearchResource>(cancellationToken);
        if (search == null) continue;
        found.AddRange(await search.SearchAsync(query, new SearchFilter(includePrerelease), 0, take, NullLogger.Instance, cancellationToken));
      }
      return found;
    }
  }
}
