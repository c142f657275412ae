// Stand-in for the vendor platform's NugetPackageNameImpl: a package by its id and version.
namespace JetBrains.ProjectModel.Assemblies.Interfaces
{
  public sealed record NugetPackageNameImpl(NugetId Id, string Version) : INugetPackageName
  {
    public NugetPackageNameImpl(string id, string version) : this(new NugetId(id), version) { }
  }
}
