// Stand-in for NuGet's INuGetIntegratedProject: a project whose packages NuGet's restore keeps
// outside the project (in the global packages folder).
namespace NuGet.ProjectManagement.Projects
{
  public interface INuGetIntegratedProject
  {
  }
}
