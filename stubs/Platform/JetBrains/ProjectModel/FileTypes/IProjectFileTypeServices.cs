// Stand-in for the vendor platform's IProjectFileTypeServices: the service of a kind that a project
// file type has ([ProjectFileType] classes).
namespace JetBrains.ProjectModel.FileTypes
{
  public interface IProjectFileTypeServices
  {
    T TryGetService<T>(ProjectFileType projectFileType) where T : class;
  }
}
