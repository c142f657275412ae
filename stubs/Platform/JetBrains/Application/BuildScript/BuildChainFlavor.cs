// Stand-in for the vendor build system's BuildChainFlavor: what kind of build chain runs (a
// developer's, a checked one that deploys, ...), and the versions it gives the packages.
using NuGet.Versioning;

namespace JetBrains.Application.BuildScript
{
  public sealed class BuildChainFlavor
  {
    public BuildChainFlavor(bool isChecked) => IsChecked = isChecked;

    public bool IsChecked { get; }

    /// <summary>Whether the chain makes the artifacts that are deployed (a checked build).</summary>
    public bool CheckedArtifactsGroup() => IsChecked;

    /// <summary>The version of the SDK's package: the product's four-part version with the build's suffix.</summary>
    public NuGetVersion SdkPackageVersion(BuildVersionSuffix suffix) =>
      NuGetVersion.Parse(GlobalDefines.Version4 + (string.IsNullOrEmpty(suffix.Suffix) ? "" : "-" + suffix.Suffix));
  }
}
