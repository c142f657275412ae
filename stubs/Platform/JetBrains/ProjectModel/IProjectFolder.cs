// Stand-in for the vendor platform's IProjectFolder: a folder of a project.
namespace JetBrains.ProjectModel
{
  public interface IProjectFolder : IProjectItem
  {
  }
}
