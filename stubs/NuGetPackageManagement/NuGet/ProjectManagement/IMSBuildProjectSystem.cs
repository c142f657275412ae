// Stand-in for NuGet's IMSBuildProjectSystem: the project that a packages.config NuGet project
// changes, as NuGet's engine sees it (its name, unique name and folder).
namespace NuGet.ProjectManagement
{
  public interface IMSBuildProjectSystem
  {
    string ProjectName { get; }
    string ProjectUniqueName { get; }
    string ProjectFullPath { get; }
  }
}
