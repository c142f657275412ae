// Stand-in for the vendor platform's installed package: a package of the solution and the folder it
// is installed in.
using NuGet.Packaging.Core;

namespace JetBrains.ProjectModel.NuGet.Packaging
{
  public sealed class PackageItem
  {
    public PackageItem(PackageIdentity identity, string installPath)
    {
      Identity = identity;
      InstallPath = installPath;
    }

    public PackageIdentity Identity { get; }
    public string InstallPath { get; }

    public override string ToString() => $"{Identity} at {InstallPath}";
  }
}
