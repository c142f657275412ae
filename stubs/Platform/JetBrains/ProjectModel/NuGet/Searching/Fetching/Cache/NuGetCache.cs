// Stand-in for the vendor platform's NuGetCache: the search results and versions that package
// sources gave, kept for each source, filter and term.
using System.Collections.Concurrent;
using System.Collections.Generic;
using JetBrains.ProjectModel.NuGet.Configs;
using NuGet.Protocol.Core.Types;
using NuGet.Versioning;

namespace JetBrains.ProjectModel.NuGet.Searching.Fetching.Cache
{
  [SolutionComponent]
  public class NuGetCache
  {
    private readonly ConcurrentDictionary<(string, bool, bool, string), IEnumerable<IPackageSearchMetadata>> myResults = new ConcurrentDictionary<(string, bool, bool, string), IEnumerable<IPackageSearchMetadata>>();
    private readonly ConcurrentDictionary<(string, bool, string), IEnumerable<NuGetVersion>> myVersions = new ConcurrentDictionary<(string, bool, string), IEnumerable<NuGetVersion>>();

    public void Set(NuGetFeed feed, SearchFilter filter, string term, IEnumerable<IPackageSearchMetadata> result, bool isComplete) =>
      myResults[(feed.FeedId, filter.IncludePrerelease, filter.IncludeDelisted, term ?? "")] = result;

    public void SetVersions(NuGetFeed feed, SearchFilter filter, string packageId, IEnumerable<NuGetVersion> versions) =>
      myVersions[(feed.FeedId, filter.IncludePrerelease, packageId)] = versions;
  }
}
