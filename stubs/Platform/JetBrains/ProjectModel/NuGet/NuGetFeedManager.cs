// Stand-in for the vendor platform's NuGetFeedManager: the package sources of the configuration,
// found by id, address or name.
using System;
using System.Linq;
using JetBrains.ProjectModel.NuGet.Configs;

namespace JetBrains.ProjectModel.NuGet
{
  [SolutionComponent]
  public class NuGetFeedManager
  {
    private readonly NuGetConfigManager myConfigManager;

    public NuGetFeedManager(NuGetConfigManager configManager) { myConfigManager = configManager; }

    public NuGetFeed GetFeed(string feedIdOrNameOrUrl) =>
      myConfigManager.EffectiveConfig.Value.Valid.AllFeeds.FirstOrDefault(feed =>
        string.Equals(feed.FeedId, feedIdOrNameOrUrl, StringComparison.OrdinalIgnoreCase) ||
        string.Equals(feed.Name, feedIdOrNameOrUrl, StringComparison.OrdinalIgnoreCase));

    /// <summary>Drops the credentials kept for the source (the stand-in keeps none).</summary>
    public void InvalidateCredentials(NuGetFeed feed) { }
  }
}
