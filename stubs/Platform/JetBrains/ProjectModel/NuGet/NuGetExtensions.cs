// Stand-in for the vendor platform's NuGet helpers: the id of a package source (its address).
using NuGet.Configuration;

namespace JetBrains.ProjectModel.NuGet
{
  public static class NuGetExtensions
  {
    public static string GetFeedId(PackageSource source) => source.Source;
  }
}
