// Stand-in for the vendor SDK's ThemedIconsPacker: the tool that packs a plug-in's themed icons,
// shipped as a package of the product's release that the SDK package depends on.
using JetBrains.Application.BuildScript;
using JetBrains.Util.Storage.Packages;
using NuGet.Versioning;

namespace JetBrains.Platform.SDK.Common.BuildScript.ThemedIconsPacker
{
  public static class ThemedIconsPacker
  {
    public static JetPackageIdentity PackageIdentity => new JetPackageIdentity("ThemedIconsPacker", NuGetVersion.Parse(GlobalDefines.Version4));
  }
}
