// Stand-in for the vendor platform's IHaveJetNugetPackage: something read from a NuGet package,
// with the package.

namespace JetBrains.Util.Storage.Packages
{
  public interface IHaveJetNugetPackage
  {
    IJetNugetPackage Package { get; }
  }
}
