// Stand-in for the vendor build system's PushToListedPackageIdArtifact: the id of a package that
// the build lists in the package gallery once it is pushed.
using JetBrains.Build;

namespace JetBrains.Application.Deploy
{
  [BuildArtifact]
  public sealed class PushToListedPackageIdArtifact
  {
    public PushToListedPackageIdArtifact(string packageId) => PackageId = packageId;

    public string PackageId { get; }

    public override string ToString() => PackageId;
  }
}
