// Stand-in for the vendor build system's WaveBundleReferencePackage: the package that names the
// versions of the platform's packages of this wave (release), which plug-ins reference.
using JetBrains.Util.Storage.Packages;

namespace JetBrains.Application.BuildScript.Application.Docs
{
  public sealed class WaveBundleReferencePackage
  {
    public WaveBundleReferencePackage(IJetNugetPackage package) => Package = package;

    public IJetNugetPackage Package { get; }
  }
}
