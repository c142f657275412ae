// Stand-in for the vendor build system's RiderBundledProductsPackagesArtifact: the packages that the
// bundled products given ship, for a runtime, or for every runtime (no runtime).
using System.Collections.Immutable;
using JetBrains.Build;
using JetBrains.Rider.Backend.Install;
using JetBrains.Util;
using JetBrains.Util.Storage.Packages;

namespace JetBrains.Rider.Product.Installer
{
  [BuildArtifact]
  public sealed class RiderBundledProductsPackagesArtifact
  {
    public RiderBundledProductsPackagesArtifact(RiderBundledProductArtifact[] ownersSorted, ImmutableHashSet<JetPackageIdentity> packageIdentities, JetRuntimeId runtimeId)
    {
      OwnersSorted = ownersSorted;
      PackageIdentities = packageIdentities;
      RuntimeId = runtimeId;
    }

    public RiderBundledProductArtifact[] OwnersSorted { get; }
    public ImmutableHashSet<JetPackageIdentity> PackageIdentities { get; }
    /// <summary>Null for packages that every runtime ships.</summary>
    public JetRuntimeId RuntimeId { get; }
  }
}
