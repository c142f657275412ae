/*
 * Supplies one enabled package source for the public nuget.org v3 feed, built once in the
 * constructor and exposed through a virtual property that a subclass may override.
 */
using JetBrains.Application;
using NuGet.Configuration;

namespace JetBrains.Rider.Backend.Features.ProjectModel.ProjectTemplates.DotNetTemplates
{
  [ShellComponent]
  public class DotNetNuGetFeedProvider
  {
    private const string NuGetOrgFeedName = "nuget.org";
    private const string NuGetOrgFeedUrl = "https://api.nuget.org/v3/index.json";

    private readonly PackageSource myNuGetOrgPackageSource;

    public virtual PackageSource FeedPackageSource => myNuGetOrgPackageSource;

    public DotNetNuGetFeedProvider()
    {
      // The third argument marks the source as enabled.
      myNuGetOrgPackageSource = new PackageSource(NuGetOrgFeedUrl, NuGetOrgFeedName, true);
    }
  }
}
