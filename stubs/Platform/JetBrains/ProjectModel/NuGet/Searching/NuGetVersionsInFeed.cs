// Stand-in for the vendor platform's NuGetVersionsInFeed: the versions of a package in a feed.
using System.Collections.Generic;
using JetBrains.ProjectModel.NuGet.Configs;
using NuGet.Versioning;

namespace JetBrains.ProjectModel.NuGet.Searching
{
  public sealed record NuGetVersionsInFeed(NuGetFeed Feed, IReadOnlyList<NuGetVersion> Versions);
}
