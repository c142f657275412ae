// Stand-in for the vendor platform's paths of a NuGet package's entry: its path in the package.

namespace JetBrains.Util.Storage.Packages
{
  public sealed class JetNugetPackageEntryPaths
  {
    public JetNugetPackageEntryPaths(RelativePath partPath) => PartPath = partPath;

    public RelativePath PartPath { get; }
  }
}
