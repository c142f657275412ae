// Stand-in for the vendor build system's RiderProductPackagesArtifact: the packages that the
// product itself ships for a runtime, as the build steps hand them on.
using System.Collections.Immutable;
using JetBrains.Build;
using JetBrains.Util;
using JetBrains.Util.Storage.Packages;

namespace JetBrains.Rider.Product.Installer
{
  [BuildArtifact]
  public sealed class RiderProductPackagesArtifact : RiderProductPackagesBaseArtifact
  {
    public RiderProductPackagesArtifact(ImmutableHashSet<JetPackageIdentity> packageIdentities, JetRuntimeId runtimeId) : base(packageIdentities, runtimeId)
    {
    }
  }
}
