// Stand-in for the vendor platform's NuGetSourceCacheContextProvider: the cache settings of each
// request to a package source.
using NuGet.Protocol.Core.Types;

namespace JetBrains.ProjectModel.NuGet.Searching.Fetching
{
  [SolutionComponent]
  public class NuGetSourceCacheContextProvider
  {
    public SourceCacheContext Create() => new SourceCacheContext();
  }
}
