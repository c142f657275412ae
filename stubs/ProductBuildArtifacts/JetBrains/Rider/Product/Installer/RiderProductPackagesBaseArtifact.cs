// Stand-in for the vendor build system's RiderProductPackagesBaseArtifact: the packages that the
// product itself ships for a runtime.
using System.Collections.Immutable;
using JetBrains.Util;
using JetBrains.Util.Storage.Packages;

namespace JetBrains.Rider.Product.Installer
{
  public class RiderProductPackagesBaseArtifact
  {
    public RiderProductPackagesBaseArtifact(ImmutableHashSet<JetPackageIdentity> packageIdentities, JetRuntimeId runtimeId)
    {
      PackageIdentities = packageIdentities;
      RuntimeId = runtimeId;
    }

    public ImmutableHashSet<JetPackageIdentity> PackageIdentities { get; }
    public JetRuntimeId RuntimeId { get; }
  }
}
