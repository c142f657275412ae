// Stand-in for the vendor platform's IProjectHasPsiService: whether a project has code-model files
// (a host).
namespace JetBrains.ProjectModel.Interfaces
{
  public interface IProjectHasPsiService
  {
  }
}
