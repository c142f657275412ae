// Stand-in for the vendor platform's IJetNugetPackage: a NuGet package file that the build reads.
namespace JetBrains.Util.Storage.Packages
{
  public interface IJetNugetPackage
  {
  }
}
