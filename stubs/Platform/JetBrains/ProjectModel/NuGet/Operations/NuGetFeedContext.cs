// Stand-in for the vendor platform's NuGetFeedContext: the package sources an operation searches
// first and those it falls back to (the target source, else all).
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

    /// <summary>The target source first (when one is given), then the other sources.</summary>
    public static NuGetFeedContext FromTargetFeed(ISourceRepositoryProvider repositoryProvider, NuGetFeed target, NuGetFeed[] feeds) =>
      target == null ? new NuGetFeedContext(repositoryProvider, feeds, new NuGetFeed[0])
        : new NuGetFeedContext(repositoryProvider, new[] { target }, System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Where(feeds, x => x != target)));

    public ISourceRepositoryProvider RepositoryProvider { get; }
    public NuGetFeed[] PrimaryFeeds { get; }
    public NuGetFeed[] SecondaryFeeds { get; }
  }
}
