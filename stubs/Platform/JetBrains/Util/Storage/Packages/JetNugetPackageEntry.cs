// Stand-in for the vendor platform's JetNugetPackageEntry: a file of a NuGet package, with its path
// in the package.

namespace JetBrains.Util.Storage.Packages
{
  public struct JetNugetPackageEntry
  {
    public JetNugetPackageEntry(JetNugetPackageEntryPaths paths) => Paths = paths;

    public JetNugetPackageEntryPaths Paths { get; }
  }
}
