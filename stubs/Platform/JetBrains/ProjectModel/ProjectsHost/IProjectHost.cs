<<<<<<< HEAD
// Stand-in for the vendor platform's IProjectHost: what loads and edits the projects of one kind.
=======
// Stand-in for the vendor platform's IProjectHost: what loads and edits projects of one kind.
>>>>>>> task-005d
namespace JetBrains.ProjectModel.ProjectsHost
{
  public interface IProjectHost
  {
  }
}
