// Stand-in for the vendor platform's IProject: a project of the solution (the IDE's project model,
// a host: the solution folder's host loads no projects yet).
namespace JetBrains.ProjectModel
{
  public interface IProject
  {
    string Name { get; }
    bool IsDotNetCoreProject();
  }
}
