// Stand-in for the vendor platform's choice of what restores the packages of PackageReference projects.
namespace JetBrains.ProjectModel.NuGet.Options
{
  public enum NuGetIntegratedRestoreEngine
  {
    Integrated,
    MsBuild
  }
}
