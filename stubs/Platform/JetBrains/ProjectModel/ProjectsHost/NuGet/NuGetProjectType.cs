// Stand-in for the vendor platform's NuGetProjectType: how a project keeps its packages.
namespace JetBrains.ProjectModel.ProjectsHost.NuGet
{
  public enum NuGetProjectType
  {
    PackagesConfig,
    PackageReference,
    LegacyPackageReference
  }
}
