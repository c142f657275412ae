// Stand-in for the vendor build system's MergeableRiderBundledProductsPackagesArtifact: the packages
// that the bundled products given (one, or several that share them) ship for a runtime, before the
// sets that are the same for every runtime are merged.
using System.Collections.Immutable;
using System.Linq;
using JetBrains.Build;
using JetBrains.Rider.Backend.Install;
using JetBrains.Util;
using JetBrains.Util.Storage.Packages;

namespace JetBrains.Rider.Product.Installer
{
  [BuildArtifact]
  public sealed class MergeableRiderBundledProductsPackagesArtifact
  {
    public MergeableRiderBundledProductsPackagesArtifact(ImmutableArray<RiderBundledProductArtifact> ownersSorted, ImmutableHashSet<JetPackageIdentity> packageIdentities, JetRuntimeId runtimeId)
      : this(ownersSorted.ToArray(), packageIdentities, runtimeId)
    {
    }

    public MergeableRiderBundledProductsPackagesArtifact(RiderBundledProductArtifact[] ownersSorted, ImmutableHashSet<JetPackageIdentity> packageIdentities, JetRuntimeId runtimeId)
    {
      OwnersSorted = ownersSorted;
      PackageIdentities = packageIdentities;
      RuntimeId = runtimeId;
    }

    public RiderBundledProductArtifact[] OwnersSorted { get; }
    public ImmutableHashSet<JetPackageIdentity> PackageIdentities { get; }
    public JetRuntimeId RuntimeId { get; }
  }
}
