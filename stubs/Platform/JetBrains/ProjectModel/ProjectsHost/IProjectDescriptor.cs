// Stand-in for the vendor platform's IProjectDescriptor: what the solution says of a project before
// its host loads it.
namespace JetBrains.ProjectModel.ProjectsHost
{
  public interface IProjectDescriptor
  {
  }
}
