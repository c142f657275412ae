// Stand-in for the vendor build system's InputPackage: a package given to the build as input.
using JetBrains.Util.Storage.Packages;

namespace JetBrains.Application.BuildScript
{
  public sealed class InputPackage
  {
    public InputPackage(IJetNugetPackage package) { Package = package; }
    public IJetNugetPackage Package { get; }

    public JetPackageIdentity GetPackageIdentity() => Package.Identity;
  }
}
