// Stand-in for the vendor platform's NuGetRemoteVersion: a version of a package in a feed.
using NuGet.Versioning;

namespace JetBrains.ProjectModel.NuGet.Searching
{
  public sealed record NuGetRemoteVersion(string FeedId, NuGetVersion Version);
}
