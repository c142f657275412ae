// Stand-in for the vendor platform's IMsBuildProjectListener: a component of the solution told of each
// project that the MSBuild host loads (with no MSBuild project when the load failed or the project
// was unloaded).
namespace JetBrains.ProjectModel.ProjectsHost.MsBuild
{
  public interface IMsBuildProjectListener
  {
    void OnProjectLoaded(IProjectMark projectMark, IProjectDescriptor projectDescriptor, MsBuildProject msBuildProject);
  }
}
