// Stand-in for the vendor platform's choice of how a project names its packages.
namespace JetBrains.ProjectModel.NuGet.Options
{
  public enum NuGetPackageManagementFormat
  {
    PackageReference,
    PackagesConfig
  }
}
