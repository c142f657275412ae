// Stand-in for the vendor platform's NuGetCompletionRequestCache: the package ids that each source
// offered for completion.
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace JetBrains.ProjectModel.NuGet.Searching.Fetching.Cache
{
  [SolutionComponent]
  public class NuGetCompletionRequestCache
  {
    private readonly ConcurrentDictionary<(string, bool), HashSet<string>> myIds = new ConcurrentDictionary<(string, bool), HashSet<string>>();

    public void AddPackageIds(string feedId, bool includePrerelease, IEnumerable<string> ids)
    {
      var set = myIds.GetOrAdd((feedId, includePrerelease), _ => new HashSet<string>());
      lock (set) set.UnionWith(ids);
    }
  }
}
