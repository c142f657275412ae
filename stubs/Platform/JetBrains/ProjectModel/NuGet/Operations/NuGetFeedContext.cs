// Stand-in for the vendor platform's NuGetFeedContext: the package sources an operation searches
// first and those it falls back to.
using JetBrains.ProjectModel.NuGet.Configs;
using NuGet.Protocol.Core.Types;

namespace JetBrains.ProjectModel.NuGet.Operations
{
  public sealed class NuGetFeedContext
  {
    public NuGetFeedContext(ISourceRepositoryProvider repositoryProvider, NuGetFeed[] primaryFeeds, NuGetFeed[] secondaryFeeds)
    {
      RepositoryProvider = repositoryProvider;
      PrimaryFeeds = primaryFeeds;
      SecondaryFeeds = secondaryFeeds;
    }

    public ISourceRepositoryProvider RepositoryProvider { get; }
    public NuGetFeed[] PrimaryFeeds { get; }
    public NuGetFeed[] SecondaryFeeds { get; }
  }
}
