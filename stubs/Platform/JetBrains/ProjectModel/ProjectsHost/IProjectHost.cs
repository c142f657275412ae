// Stand-in for the vendor platform's IProjectHost: what loads and edits the projects of one kind.
namespace JetBrains.ProjectModel.ProjectsHost
{
  public interface IProjectHost
  {
  }
}
